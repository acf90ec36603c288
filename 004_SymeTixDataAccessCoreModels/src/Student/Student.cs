/*
 * Student links a name to a group, to its Tests and to its Training records, which are held in
 * Exams.
 */
using System.Collections.Generic;
using SymeTix.DataAccessCore.Models.Training;

namespace SymeTix.DataAccessCore.Models.Student
{
    /// <summary>
    /// Holds GroupName as a plain string and a Group navigation; CreateStudent sets both.
    /// </summary>
    public class Student
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string GroupName { get; set; }

        public virtual Group Group { get; set; }

        public virtual ICollection<Test> Tests { get; set; }

        public virtual ICollection<Training.Training> Exams { get; set; }

        /// <summary>
        /// Returns Name, or an empty string when Name is null, whereas ToString returns Name as it
        /// is, null included.
        /// </summary>
        public string GetFullName()
        {
           if(Name != null)
               return $"{Name}";

           return "";
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
