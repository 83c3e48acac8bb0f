/*
 * Shows the overview of one Grootboek account by handing all data work to an injected
 * IGrootboekPresentation. Prepare takes the navigation parameters, selects the account and period
 * on the presentation and builds the title. The refresh flow of RefreshViewModelBase then runs
 * InitializeDataTask, which initializes the presentation. Further pages load through
 * LoadMoreCommand, and leaving the view calls Cancel on the presentation.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Grootboek
{
    public class GrootboekOverzichtViewModel : RefreshViewModelBase,
        IMvxViewModel<GrootboekOverzichtViewModel.Parameters>
    {
        protected int GrootboekId { get; set; }

        public IGrootboekPresentation Presentation { get; }

        public IMvxCommand RefreshCommand { get; }

        public IMvxAsyncCommand LoadMoreCommand { get; }

        private string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public GrootboekOverzichtViewModel(IGrootboekPresentation presentation)
        {
            Presentation = presentation;

            // The async lambda is not awaited by MvxCommand, so a refresh runs in the background
            // and the command returns at once.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            // The command can run only while the presentation reports CanLoadMore.
            LoadMoreCommand = new MvxAsyncCommand(LoadMore, () => Presentation.CanLoadMore);
        }

        public void Prepare(Parameters parameter)
        {
            GrootboekId = parameter.GrootboekId;
            // This must happen in Prepare so the account and period are set before
            // InitializeDataTask calls Presentation.Initialize.
            Presentation.SetSelectedGrootboek(GrootboekId);
            Presentation.SetSelectedPeriod(parameter.Period);
            // For example, code "1000" and description "Kas" give the title "1000 - Kas".
            Title = parameter.GrootboekRekeningCode + " - " + parameter.GrootboekRekeningOmschrijving;
        }

        protected override async Task InitializeDataTask()
        {
            await Presentation.Initialize();
        }

        private async Task LoadMore()
        {
            await Presentation.LoadMore();
        }


        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            Presentation.Cancel();
        }

        public class Parameters
        {
            public int GrootboekId { get; set; }

            public Period Period { get; set; }

            public string GrootboekRekeningCode { get; set; }

            public string GrootboekRekeningOmschrijving { get; set; }
        }
    }
}
