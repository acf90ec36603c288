/*
 * Represents a student who belongs to a group through GroupId.
 */
using Newtonsoft.Json;

namespace RobotPatient.Common.Models
{
    public class Student
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Lastname { get; set; }
        public int GroupId { get; set; }

        /// <summary>
        /// Excluded from JSON, so serializing a student neither pulls in its group nor loops back
        /// through Group.Students.
        /// </summary>
        [JsonIgnore]
        public virtual Group Group { get; set; }

        public string GetFullName()
        {
            // Puts the surname first; a null part becomes an empty string, which leaves a doubled
            // space.
            return Surname + " " + Name + " " + Lastname;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
