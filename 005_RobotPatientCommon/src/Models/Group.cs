/*
 * Defines a named group of students; ToString returns only the name, so any display that relies on
 * ToString shows it.
 */
using System.Collections.Generic;

namespace RobotPatient.Common.Models
{
    public class Group
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public virtual ICollection<Student> Students { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
