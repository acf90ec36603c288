/*
 * Group holds an id, a name and its students, and ToString returns the name.
 */
using System.Collections.Generic;

namespace SymeTix.DataAccessCore.Models.Student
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
