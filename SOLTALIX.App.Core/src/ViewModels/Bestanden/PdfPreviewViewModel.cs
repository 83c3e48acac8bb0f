/*
 * Displays a PDF file from disk and offers printing and sharing from the toolbar. Prepare records
 * the path and display name, then Initialize opens a read-only stream on the file and announces it
 * so the bound viewer can load it. The stream is owned here: RefreshFileStream closes the old one
 * before opening a new one. Print failures, whether reported as false or thrown, are logged and
 * shown to the user as a localized alert.
 */
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.Plugins;
using System.Drawing;
using Syncfusion.Pdf.Parsing;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class PdfPreviewViewModel : BaseViewModel<PdfPreviewViewModel.Parameter>
    {
        public class Parameter
        {
            public string DisplayName { get; set; }
            public string FullPath { get; set; }
        }

        #region properties

        /// <summary>
        /// Only RefreshFileStream replaces this stream, and it stays null until Initialize runs.
        /// </summary>
        public Stream PdfDocumentStream { get; private set; }

        #endregion

        #region fields

        private string _displayName;
        private string _filePath;
        private readonly ILauncher _launcher;
        private readonly IPrintProvider _printProvider;

        #endregion

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public Func<string, Rectangle> GetShareRectangleFunc { get; set; }
        private IMvxAsyncCommand ShareCommand { get; }
        private IMvxAsyncCommand PrintCommand { get; }

        public PdfPreviewViewModel(ILauncher launcher, IPrintProvider printProvider)
        {
            _launcher = launcher;
            _printProvider = printProvider;
            ShareCommand = new MvxAsyncCommand(Share);
            PrintCommand = new MvxAsyncCommand(Print);
        }

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        public override void Prepare(Parameter parameter)
        {
            _filePath = parameter.FullPath;
            DisplayName = parameter.DisplayName;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            RefreshFileStream();
            // RefreshFileStream assigns the auto-property without any notification, so this
            // explicit raise is what tells the bound view that the stream is ready.
            await RaisePropertyChanged(nameof(PdfDocumentStream));
        }

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();
            ToolbarItems.Add(new ToolbarItemConfig
            {
                Command = PrintCommand,
                Name = "Print",
                Icon = "print_icon"
            });
            ToolbarItems.Add(new ToolbarItemConfig
            {
                Command = ShareCommand,
                Name = "Delen",
                Icon = "share_icon"
            });
        }

        private async Task Share()
        {
            var rect = GetShareRectangleFunc?.Invoke("Delen") ?? Rectangle.Empty;
            await _launcher.ShareFileAsync(new ShareFileRequest
            {
                File = new ShareFile(_filePath),
                PresentationSourceBounds = rect
            });
        }

        private async Task Print()
        {
            try
            {
                var result = await _printProvider.Print(_filePath, DisplayName);
                // A false result means the provider failed without throwing. This path and the
                // catch below end in the same alert and differ only in their log entry.
                if (!result)
                {
                    LogService.Error(this, "Print pdf failed without exception");
                    ShowPrintFailed();
                }
            }
            catch (Exception ex)
            {
                LogService.Error(this, "Print pdf failed with exception", ex);
                ShowPrintFailed();
            }
        }

        /// <summary>
        /// Public so the view can ask for a new stream positioned at the start of the file. The
        /// previous stream is closed first so its handle is released. The FileStream constructor
        /// throws if no file exists at the stored path.
        /// </summary>
        public Stream RefreshFileStream()
        {
            PdfDocumentStream?.Close();
            PdfDocumentStream?.Dispose();
            return PdfDocumentStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
        }

        private void ShowPrintFailed() =>
            UserDialogs.Alert(TextSource.GetText("PrintFailed"), "Print");
    }
}
