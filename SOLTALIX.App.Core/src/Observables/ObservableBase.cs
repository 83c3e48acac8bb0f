/*
 * Gives observables property-change notification by deriving from the MvvmCross base, adding
 * nothing of its own.
 */
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Observables
{
    /// <summary>
    /// Observables Veureisen NotifyPropertyChanges.
    /// </summary>
    public class ObservableBase : MvxNotifyPropertyChanged
    {
        public ObservableBase()
        {
        }
    }
}
