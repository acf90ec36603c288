/*
 * Pairs a display state with a base path and its own cancellation token source, so callers can
 * resolve the state's file path and cancel work tied to this model.
 */
using System.Threading;

namespace SymeTix.DataAccessCore.Models.Control
{
    public class Model
    {
        private readonly string basePath;
        public ModelState ModelState { get; set; }
        public CancellationTokenSource TokenSource { get; set; }
        public Model(ModelState modelState, string basePath)
        {
            this.basePath = basePath;
            ModelState = modelState;
            TokenSource = new CancellationTokenSource();
        }

        public string GetPath()
        {
            // Plain concatenation with no separator: base "heart" with NormalState gives
            // "heart_normal.png".
            return basePath + ModelState.Path;
        }
    }
}
