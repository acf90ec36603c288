/*
 * Keeps the pathology chosen for an auscultation and marks, among its dots, the one picked by a
 * label number. SetPathology has to run before SetDotId. SetDotId first clears the coordinate
 * flags on every dot of that pathology, then flags the matching dot and stores it in CurrentDot.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Auscultation
{
    public class AuscultationModel
    {
        public AuscultationType Type { get; set; }
        public List<Pathology> Pathologys { get; set; }
        public Pathology SelectedPathology { get; set; }
        public Dot CurrentDot { get; private set; }

        public AuscultationModel()
        {

        }

        public AuscultationModel(AuscultationType type)
        {
            Type = type;
        }

        public void SetPathology(Pathology pathology)
        {
            SelectedPathology = pathology;
        }

        /// <summary>
        /// Returns false when no pathology is selected or no dot has a DummyId entry whose Label
        /// equals id. An id of 0 only clears the flags and returns true. CurrentDot keeps its
        /// earlier value in all of these cases.
        /// </summary>
        public bool SetDotId(int id)
        {
            if (SelectedPathology == null)
                return false;

            foreach (var dot in SelectedPathology.Dots)
            {
                if (dot.ManipulationType == ManipulationType.Coordinates)
                    dot.ManipulationType = ManipulationType.None;

                if (dot.ManipulationType == ManipulationType.NewCoordinates)
                    dot.ManipulationType = ManipulationType.New;
            }

            if (id == 0)
                return true;


            foreach (var dot in SelectedPathology.Dots.Where(dot => dot.DummyId.Exists(i => i.Label == id)))
            {
                if (dot.ManipulationType == ManipulationType.New)
                    dot.ManipulationType = ManipulationType.NewCoordinates;

                if (dot.ManipulationType == ManipulationType.None)
                    dot.ManipulationType = ManipulationType.Coordinates;

                CurrentDot = dot;
                return true;
            }

            return false;
        }
    }
}
