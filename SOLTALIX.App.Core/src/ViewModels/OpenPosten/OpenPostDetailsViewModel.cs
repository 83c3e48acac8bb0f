/*
 * Shows the details of one open post that another screen has already chosen, reading it from the
 * shared presentation's SelectedObservable rather than loading it by id. Prepare stores the debtor
 * or creditor type, which picks the localized header and amount-paid labels. Initialize loads
 * attachments if the selected item has any, then loads the details, copies the selected item into
 * OpenPost and only after that builds the toolbar. The download item appears only for debtor posts
 * with a nonzero FactuurId when the user may view invoices, and it opens the PDF behind a loading
 * indicator.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.OpenPosten
{
    [PermissionRequired(PermissionKey.OpenPosten, PermissionType.View)]
    public class OpenPostDetailsViewModel : BaseViewModel<OpenPostType>
    {
        private IOpenPostenPresentation _presentation;

        private OpenPostType _openPostType;
        private OpenPost _openPost;
        private bool _loadingAttachments;

        public IOpenPostenPresentation Presentation
        {
            get => _presentation;
            set => SetProperty(ref _presentation, value);
        }

        public OpenPost OpenPost
        {
            get => _openPost;
            set => SetProperty(ref _openPost, value);
        }

        /// <summary>
        /// Any type other than Crediteuren, including Debiteuren, falls back to the debtor text
        /// key; the same holds for AmountPaidLabel.
        /// </summary>
        public string HeaderTitle => TextSource.GetText(_openPostType == OpenPostType.Crediteuren ? "TitleCrediteuren" : "TitleDebiteuren");
        public string AmountPaidLabel => TextSource.GetText(_openPostType == OpenPostType.Crediteuren ? "AmountPaidCrediteuren" : "AmountPaidDebiteuren");

        public bool LoadingAttachments
        {
            get => _loadingAttachments;
            set => SetProperty(ref _loadingAttachments, value);
        }

        /// <summary>
        /// A new binder is created on every read, and its texts come from the OpenPosten resource
        /// section.
        /// </summary>
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "OpenPosten");

        public IMvxAsyncCommand<Models.File> AttachmentSelectedCommand { get; private set; }
        public IMvxAsyncCommand DownloadPdfCommand { get; private set; }

        public OpenPostDetailsViewModel(IOpenPostenPresentation presentation)
        {
            Presentation = presentation;
        }

        public override void Prepare(OpenPostType parameter)
        {
            _openPostType = parameter;
        }

        protected override void InitializeToolbarItems()
        {
            // OpenPost stays null until Initialize assigns it, so an earlier call adds nothing;
            // when the condition fails, existing toolbar items are left as they are rather than
            // cleared.
            if (OpenPost != null && _openPostType == OpenPostType.Debiteuren && OpenPost.FactuurId != 0 && PermissionChecker.HasPermission(PermissionKey.Facturen, PermissionType.View))
            {
                ToolbarItems.Clear();

                // The item holds the DownloadPdfCommand instance current at this moment, so
                // InitializeCommands must already have created it.
                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Command = DownloadPdfCommand,
                    Name = "Download",
                    Icon = "download_icon"
                });
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Reads the presentation's selected item directly, so the caller must set it before
            // navigating here, as OpenPostenViewModel.OpenPostSelected does.
            if (Presentation.SelectedObservable.HasBijlage)
            {
                LoadingAttachments = true;
                // A failed attachment load only shows an error; the details load below still runs.
                ShowErrorResultIfUnsuccessful(await Presentation.GetSelectedOpenPostBijlagen());
                LoadingAttachments = false;
            }

            var result = await Presentation.GetSelectedOpenPostDetails();
            ShowErrorResultIfUnsuccessful(result);

            // Assigned after the details call has finished, so bindings receive the item only once
            // that call is done.
            OpenPost = Presentation.SelectedObservable;

            // Must follow the OpenPost assignment because the toolbar condition reads OpenPost and
            // its FactuurId.
            InitializeToolbarItems();
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            AttachmentSelectedCommand = new MvxAsyncCommand<Models.File>(OpenAttachment);
            DownloadPdfCommand = new MvxAsyncCommand(DownloadAndOpenPdf);

            commands.Add(AttachmentSelectedCommand);
            commands.Add(DownloadPdfCommand);

            return commands;
        }

        private async Task OpenAttachment(Models.File file)
        {
            await Presentation.OpenAttachment(file);
        }

        private async Task DownloadAndOpenPdf()
        {
            try
            {
                // The finally block hides the loading indicator even when opening the PDF throws.
                UserDialogs.ShowLoading();
                await Presentation.OpenPdf(OpenPost);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
    }
}
