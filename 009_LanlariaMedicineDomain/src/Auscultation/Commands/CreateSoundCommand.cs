/*
 * Request objects for adding sounds: each CreateSound names an audio path and points at a dot and
 * a pathology by id, and CreateSoundCommand carries the list that its handler maps to Sound
 * entities.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreateSound
    {
        public string Path { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The ids are kept as given; nothing in these types checks that the referenced dot or
        /// pathology exists.
        /// </summary>
        public int DotId { get; set; }
        public int PathologyId { get; set; }
        public AuscultationType AuscultationType { get; set; }

        public CreateSound(string path, string name, int dotId, int pathologyId, AuscultationType auscultationType)
        {
            Path = path;
            Name = name;
            DotId = dotId;
            PathologyId = pathologyId;
            AuscultationType = auscultationType;
        }
    }
    public class CreateSoundCommand
    {
        public List<CreateSound> CreateSounds { get; set; }

        public CreateSoundCommand(List<CreateSound> createSounds)
        {
            CreateSounds = createSounds;
        }
    }
}
