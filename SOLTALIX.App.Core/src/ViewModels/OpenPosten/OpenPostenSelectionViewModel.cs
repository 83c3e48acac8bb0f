/*
 * Lets the user pick an open post of one type and hands it back to the caller through a callback.
 * Prepare stores the type and SelectedOpenPostFunc, and clears the presentation's list when the
 * type differs from the one it last held. InitializeDataTask then switches the presentation to
 * that type. Picking a post calls the callback: true clears the search term and closes the screen,
 * false keeps the screen open and shows an alert. Refresh and Search hand the work to the
 * presentation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.OpenPosten
{
    [TextResource]
    public class OpenPostenSelectionViewModel : RefreshViewModelBase, IMvxViewModel<OpenPostenSelectionViewModel.Parameter>
    {
        public class Parameter
        {
            public OpenPostType OpenPostType { get; set; }
            /// <summary>
            /// Returns true when the caller accepts the post; false means it was already selected,
            /// and the screen stays open.
            /// </summary>
            public Func<OpenPost, bool> SelectedOpenPostFunc { get; set; }
        }

        private OpenPostType _openPostType;

        /// <summary>
        /// The title is a fixed string rather than a text resource lookup.
        /// </summary>
        public string Title => "Open posten selectie";

        public IOpenPostenSelectionPresentation Presentation { get; }

        public Func<OpenPost, bool> SelectedOpenPostFunc { get; set; }

        public IMvxAsyncCommand<OpenPost> OpenPostSelectedCommand { get; private set; }
        public IMvxAsyncCommand SearchCommand { get; private set; }
        public IMvxCommand RefreshCommand { get; private set; }

        public OpenPostenSelectionViewModel(IOpenPostenSelectionPresentation presentation)
        {
            Presentation = presentation;
        }

        public void Prepare(Parameter parameter)
        {
            _openPostType = parameter.OpenPostType;
            SelectedOpenPostFunc = parameter.SelectedOpenPostFunc;

            // Clearing here keeps items of the previous type from showing until SwitchType has
            // loaded the new type.
            if (_openPostType != Presentation.OpenPostType)
            {
                Presentation.Observables.Clear();
            }
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            OpenPostSelectedCommand = new MvxAsyncCommand<OpenPost>(OpenPostSelected);
            RefreshCommand = new MvxCommand(async () => await Refresh());
            SearchCommand = new MvxAsyncCommand(Search);

            commands.AddRange(new IMvxCommand[] { OpenPostSelectedCommand, RefreshCommand, SearchCommand });

            return commands;
        }

        protected override async Task InitializeDataTask()
        {
            await Presentation.SwitchType(_openPostType);
        }

        private async Task OpenPostSelected(OpenPost openPost)
        {
            // Relies on Prepare having supplied the callback.
            if (SelectedOpenPostFunc(openPost))
            {
                // The search term is cleared only on a successful pick; when the pick is rejected
                // it is kept, so the user stays on the same results.
                Presentation.SearchTerm = null;
                await NavigationService.Close(this);
                return;
            }
            await UserDialogs.AlertAsync(TextSource.GetText("OpenPostAlreadySelected"));
        }

        private async Task Refresh()
        {
            Refreshing = true;
            await Presentation.Refresh();
            Refreshing = false;
        }

        private async Task Search()
        {
            // Search runs the presentation's Initialize instead of its Refresh.
            await Presentation.Initialize();
        }
    }
}
