/*
 * Edits an HTML string under a given title and closes with a Result that tells the caller whether
 * the content was saved. Prepare cleans the incoming HTML before it is bound. Save closes with
 * Saved true and the edited HTML, while the overridden Close always reports Saved false.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.ViewModels.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    public class RichtTextEditorViewModel : BaseViewModel<RichtTextEditorViewModel.Parameter, RichtTextEditorViewModel.Result>
    {
        public string Html
        {
            get { return _html; }
            set { SetProperty(ref _html, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private string _html;
        private string _title;

        public RichtTextEditorViewModel()
        {
        }

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();

            // Adds a toolbar item on top of the base items.
            ToolbarItems.Add(new ToolbarItemConfig
            {
                Name = "Gereed",
                Icon = "done_icon" 
            });
        }

        public void Save(string html)
        {
            Close(new Result
            {
                Saved = true,
                Html = html.IsEmptyHtml() ? null : html
            });
        }

        public override void Prepare(Parameter parameter)
        {
            Html = parameter.Html.CleanupHtml();
            Title = parameter.Title;
        }

        /// <summary>
        /// Any close that does not go through Save reports Saved false and no Html.
        /// </summary>
        public override Task Close()
        {
            return base.Close(new Result
            {
                Saved = false
            });
        }

        public class Parameter
        {
            public string Html { get; set; }
            public string Title { get; set; }
        }

        public class Result
        {
            public string Html { get; set; }
            public bool Saved { get; set; }
        }
    }
}
