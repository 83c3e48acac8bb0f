/*
 * Wraps a single boolean so it can travel as an object.
 */
namespace SOLTALIX.App.Core.Models.View
{
    public class BooleanResult
    {
        public bool Result { get; set; }
    }
}
