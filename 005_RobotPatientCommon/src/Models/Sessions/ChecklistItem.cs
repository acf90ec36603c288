/*
 * Flat, storable form of a checklist element, tied to a session by SessionId. It has its own
 * ItemId, separate from the element's nullable Id.
 */
namespace RobotPatient.Common.Models.Sessions
{
	public class ChecklistItem
	{
		public int ItemId { get; set; }
		public int SessionId { get; set; }

		public int? Id { get; set; }
		public string Name { get; set; }
		public bool Pickable { get; set; }
		public bool MarkingOfMade { get; set; }
		// № В пункте помощи пострадавшему
		public int PropertyNumber { get; set; }
		// № в действии, которое проверяется
		public int ParentNumber { get; set; }
	}
}
