/*
 * Keeps the HelpTextItem passed in at navigation and exposes it as a bindable property; the view
 * reads its title, key and parameters.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.ViewModels.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    public class HelpTextViewModel : BaseViewModel<HelpTextViewModel.HelpTextItem>
    {
        private HelpTextItem _helpText;

        public HelpTextItem HelpText
        {
            get => _helpText;
            set => SetProperty(ref _helpText, value);
        }

        public override void Prepare(HelpTextItem parameter)
        {
            HelpText = parameter;
        }

        public class HelpTextItem
        {
            public string Title { get; set; }
            public string Key { get; set; }
            /// <summary>
            /// Starts as an empty dictionary, so callers that never set it can still read and
            /// enumerate Parameters.
            /// </summary>
            public IDictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
        }
    }

}
