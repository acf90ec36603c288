/*
 * Read-only values for updating a stored sound, set once in the constructor; Id selects the Sound,
 * and UpdateSoundCommandHandler maps the command onto it.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdateSoundCommand
    {
        public int Id { get; }
        public string Path { get; }
        public string Name { get; }
        public int DotId { get; }
        public int PathologyId { get; }
        public AuscultationType AuscultationType { get; }

        public UpdateSoundCommand(int id, string path, string name, int dotId, int pathologyId, AuscultationType auscultationType)
        {
            Id = id;
            Path = path;
            Name = name;
            DotId = dotId;
            PathologyId = pathologyId;
            AuscultationType = auscultationType;
        }
    }
}
