/*
 * Defines a fixed set of named states, each carrying a file-name suffix that Model appends to its
 * base path; the private constructor means these static fields hold the only instances, so states
 * can be compared by reference.
 */
namespace SymeTix.DataAccessCore.Models.Control
{
    public class ModelState
    {
        public string Path { get; set; }
        
        private ModelState(string Path)
        {
            this.Path = Path;
        }

        public static ModelState InactiveState = new ModelState("_inactive.png");
        public static ModelState PerformedState = new ModelState("_performed.png");
        public static ModelState BadPerformedState = new ModelState("_error.png");
        public static ModelState NormalState = new ModelState("_normal.png");
        public static ModelState IVLHeadState = new ModelState("_ivl.png");
        public static ModelState EyeWideState = new ModelState("_wide.png");
        public static ModelState EyeConstrictedState = new ModelState("_constricted.png");
        /// <summary>
        /// Shares its suffix with InactiveState but is a separate instance, so the two differ by
        /// reference yet resolve to the same file.
        /// </summary>
        public static ModelState EyeOffState = new ModelState("_inactive.png");
        public static ModelState XiphoidFracture = new ModelState("_xiphoid.png");
        public static ModelState RibsFracture = new ModelState("_ribs.png");
        /// <summary>
        /// The only suffix here that ends in .gif rather than .png.
        /// </summary>
        public static ModelState LeavingState = new ModelState("_leave.gif");
    }
}
