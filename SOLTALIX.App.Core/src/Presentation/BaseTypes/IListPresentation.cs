/*
 * Shared contract for list screens: it owns the observable collection the view binds to and a
 * selection, exposes permission and loading flags, and drives the list through Initialize,
 * Refresh, LoadMore and ReloadAllPages. Loading more and initializing can each be cancelled on
 * their own, beside a general Cancel.
 */
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    /// <summary>
    /// TObservable must be a reference type, and IMvxNotifyPropertyChanged lets views bind to the
    /// flags below.
    /// </summary>
    public interface IListPresentation<TObservable> : IMvxNotifyPropertyChanged where TObservable : class
    {
        MvxObservableCollection<TObservable> Observables { get; }
        /// <summary>
        /// Multi-selection is held as plain objects, matching Delete(IList&lt;object&gt;) below.
        /// </summary>
        MvxObservableCollection<object> SelectedObservables { get; }
        bool DidReloadList { get; set; }

        object ScrollToObject { get; set; }
        TObservable SelectedObservable { get; set; }

        bool CanCreate { get; }
        bool CanEdit { get; }
        bool CanDelete { get; }

        bool Busy { get; }
        bool Refreshing { get; }
        bool LoadingMore { get; }
        bool MoreDataAvailable { get; }
        bool IsInitialized { get; }
        bool NoItems { get; }

        string CollectionMessage { get; }
        bool ShowCollectionMessage { get; }
        string ErrorMessage { get; set; }

        Task<ServiceResult> Initialize();

        Task<ServiceResult> Delete(IList<object> items);
        Task Refresh();
        Task<ServiceResult> LoadMore();
        Task<ServiceResult> ReloadAllPages();
        void CancelLoadMore();
        void CancelInitialize();
        Task<ServiceResult<TObservable>> GetDetails(int id);
        void Cancel();
    }
}
