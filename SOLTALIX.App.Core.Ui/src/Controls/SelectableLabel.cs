/*
 * Defines a Label subclass whose empty constructor adds nothing beyond Label.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public class SelectableLabel : Label
    {
        public SelectableLabel()
        {

        }
    }
}
