/*
 * Request data for changing an existing Pathology: Id selects the record, and Type, Name and
 * Description carry the new values.
 */
using AutoMapper;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdatePathologyCommand
    {
        /// <summary>
        /// The Pathology key, the same kind of value DeletePathologyCommand uses to find a record.
        /// </summary>
        public int Id { get; }
        public AuscultationType Type { get; }
        public string Name { get; }
        public string Description { get; }

        public UpdatePathologyCommand(int id, AuscultationType type, string name, string description)
        {
            Id = id;
            Type = type;
            Name = name;
            Description = description;
        }
    }
}
