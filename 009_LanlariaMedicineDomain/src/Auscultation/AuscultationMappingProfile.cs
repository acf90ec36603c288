/*
 * AutoMapper profile that turns the domain command objects into the data-access entities for dots,
 * pathologies, sounds and dummy dots. Every map uses MemberList.Source, so configuration
 * validation checks that each member of the command finds a destination. Every map also ignores
 * the entity Id, so mapping a command never writes the key.
 */
using AutoMapper;
using DataModels = Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;

namespace Lanlaria.Medicine.Domain.Auscultation
{
    public class AuscultationMappingProfile : Profile
    {
        public AuscultationMappingProfile()
        {
            CreateMap<CreateDotCommand, DataModels.Dot>(MemberList.Source)
                .ForMember(dot => dot.Id, cfg => cfg.Ignore());
            CreateMap<UpdateDotCommand, DataModels.Dot>(MemberList.Source)
                .ForMember(dot => dot.Id, cfg => cfg.Ignore());

            CreateMap<CreatePathologyCommand, DataModels.Pathology>(MemberList.Source)
                .ForMember(pathology => pathology.Id, cfg => cfg.Ignore());
            CreateMap<CreatePathology, DataModels.Pathology>(MemberList.Source)
               .ForMember(pathology => pathology.Id, cfg => cfg.Ignore());
            CreateMap<UpdatePathologyCommand, DataModels.Pathology>(MemberList.Source)
                .ForMember(pathology => pathology.Id, cfg => cfg.Ignore());

            // UseDestinationValue keeps whatever Dot and Pathology objects the target Sound
            // already holds when mapping onto an existing instance, instead of replacing them from
            // the command. With Id ignored as well, mapping an update command onto a loaded entity
            // leaves the key and both references as they were.
            CreateMap<CreateSoundCommand, DataModels.Sound>(MemberList.Source)
                .ForMember(sound => sound.Dot, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Pathology, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Id, cfg => cfg.Ignore());
            CreateMap<CreateSound, DataModels.Sound>(MemberList.Source)
                .ForMember(sound => sound.Dot, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Pathology, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Id, cfg => cfg.Ignore());
            CreateMap<UpdateSoundCommand, DataModels.Sound>(MemberList.Source)
                .ForMember(sound => sound.Dot, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Pathology, cfg => cfg.UseDestinationValue())
                .ForMember(sound => sound.Id, cfg => cfg.Ignore());

            CreateMap<CreateDummyDotCommand, DataModels.DummyDot>(MemberList.Source)
                .ForMember(dot => dot.Id, cfg => cfg.Ignore());
            CreateMap<UpdateDummyDotCommand, DataModels.DummyDot>(MemberList.Source)
                .ForMember(dot => dot.Id, cfg => cfg.Ignore());
        }
    }
}
