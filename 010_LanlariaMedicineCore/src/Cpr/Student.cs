/*
 * Simple settable pair of a student's name and group.
 */
namespace Lanlaria.Medicine.Core.Cpr
{
    public class Student
    {
        public string Name { get; set; }

        public string Group { get; set; }
    }
}
