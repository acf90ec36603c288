/*
 * Training is one recorded run for a student: its type, name, result flag, start time, elapsed
 * time, and the Operations held in Acts. Repository filters a student's Exams by TrainingType and
 * loads Acts with them.
 */
using System;
using System.Collections.Generic;
using SymeTix.Common.Enums;
using SymeTix.DataAccessCore.Models.Student;

namespace SymeTix.DataAccessCore.Models.Training
{
    public class Training
    {
        public int Id { get; set; }

        public Student.Student Student { get; set; }

        public ETrainingType TrainingType { get; set; }

        public string Name { get; set; }

        public bool Result { get; set; }

        public System.DateTime StartTime { get; set; }

        public TimeSpan ElapsedTime { get; set; }

        public virtual ICollection<Operation> Acts { get; set; }
    }
}
