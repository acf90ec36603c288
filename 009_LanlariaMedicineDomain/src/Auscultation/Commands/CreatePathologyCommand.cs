/*
 * Request objects for adding pathologies: each CreatePathology holds a name, a description and an
 * AuscultationType, and CreatePathologyCommand wraps the list that its handler maps onto new
 * Pathology entities.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreatePathology
    {
        public CreatePathology(string name, string description, AuscultationType type)
        {
            Name = name;
            Description = description;
            Type = type;
        }

        public AuscultationType Type { get; }
        public string Name { get; }
        public string Description { get; }
    }

    public class CreatePathologyCommand
    {
        /// <summary>
        /// Must not be null, because the handler enumerates it directly; an empty list creates
        /// nothing.
        /// </summary>
        public List<CreatePathology> CreatePathologies { get; }

        public CreatePathologyCommand(List<CreatePathology> createPathologies)
        {
            CreatePathologies = createPathologies;
        }
    }
}
