/*
 * Request objects for creating auscultation dots: each CreateDot pairs a name with an
 * AuscultationType, and CreateDotCommand carries the ordered list that CreateDotCommandHandler
 * stores as Dot records.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreateDot
    {
        public AuscultationType Type { get; }
        public string Name { get; }

        public CreateDot(string name, AuscultationType type)
        {
            Type = type;
            Name = name;
        }
    }

    public class CreateDotCommand
    {
        /// <summary>
        /// The position of each entry in this list decides that dot's DotId and DummyId.
        /// </summary>
        public List<CreateDot> CreateDots { get; }

        public CreateDotCommand(List<CreateDot> createDots)
        {
            CreateDots = createDots;
        }
    }
}
