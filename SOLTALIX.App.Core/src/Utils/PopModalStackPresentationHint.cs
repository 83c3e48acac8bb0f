/*
 * An MvvmCross presentation hint with no data; a presenter can only recognise it by its type.
 */
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Utils
{
    public class PopModalStackPresentationHint : MvxPresentationHint
    {
        public PopModalStackPresentationHint() : base((MvxBundle)null){
        }
    }
}
