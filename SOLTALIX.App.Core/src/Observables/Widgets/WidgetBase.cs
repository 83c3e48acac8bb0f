/*
 * Serves as the base for dashboard widgets: localized text from the Widgets resources, an
 * observable title, loading flag and height, and a loading message shown while Loading is true.
 */
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Observables.Widgets
{
    public class WidgetBase : ObservableBase, IWidget
    {
        public IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Widgets");

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value, nameof(Title));
            }
        }

        /// <summary>
        /// Changing Loading calls OnLoadingChanged so the derived ShowMessage and Message bindings
        /// refresh; subclasses override it to refresh more.
        /// </summary>
        public bool Loading { get => _loading; set { SetProperty(ref _loading, value, nameof(Loading)); OnLoadingChanged(); } }
        public double Height { get => _height; set => SetProperty(ref _height, value, nameof(Height)); }

        public virtual string Message => TextSource.GetText("LoadingMessage");
        private bool _loading;
        private double _height;

        /// <summary>
        /// By default, the message shows only while the widget is loading.
        /// </summary>
        public virtual bool ShowMessage => Loading;

        protected virtual void OnLoadingChanged()
        {
            RaisePropertyChanged(nameof(ShowMessage));
            RaisePropertyChanged(nameof(Message));
        }
    }
}
