/*
 * Test screen for HTML rendering: every time the view appears, Html is reset to a fixed,
 * inline-styled sample letter, and ShowHtmlCommand switches HtmlVisible on and off. The command is
 * created in the InitializeCommands override, not in the constructor, and is added to the list the
 * base class returns.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels
{
    public class WysiwygTestViewModel : BaseViewModel
    {
        private string _html;
        private bool _htmlVisible;

        public string Html
        {
            get { return _html; }
            set { SetProperty(ref _html, value); }
        }

        public bool HtmlVisible
        {
            get { return _htmlVisible; }
            set { SetProperty(ref _htmlVisible, value); }
        }

        /// <summary>
        /// Null until InitializeCommands runs; it has a public setter.
        /// </summary>
        public IMvxCommand ShowHtmlCommand { get; set; }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Assigned after base.ViewAppeared on every appearance, so any change to Html is
            // replaced when the view shows again.
            this.Html = "<p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">Geachte </span></span><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\"> </span></span><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">,</span></span></p>  <p style=\"margin:0cm\">&nbsp;</p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">In de bijlage van deze e-mail treft u onze digitale factuur aan, conform overeenkomst, voor de werkzaamheden van .</span></span></p>  <p style=\"margin:0cm\">&nbsp;</p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">Wij zien uw betaling, onder vermelding van het factuurnummer, tegemoet.</span></span></p>  <p style=\"margin:0cm\"><br /> <span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">Bij voorbaat hartelijk dank.</span></span></p>  <p style=\"margin:0cm\">&nbsp;</p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">Met vriendelijke groet,</span></span></p>  <p style=\"margin:0cm\">&nbsp;</p>  <p style=\"margin:0cm\"><img alt=\"\" src=\"https://www.sample-company.example/logo.png\" style=\"width: 200px; height: 104px;\" /></p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">Voorbeeldstraat 1&nbsp; |&nbsp; 1234 AB&nbsp; Voorbeeldstad</span></span></p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">000 - 00 00 000&nbsp; |&nbsp; 06 - 00 00 00 00</span></span></p>  <p style=\"margin:0cm\">&nbsp;</p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">KVK&nbsp; &nbsp;00000000</span></span></p>  <p style=\"margin:0cm\"><span style=\"font-size:12px;\"><span style=\"font-family:Tahoma,Geneva,sans-serif;\">BTW&nbsp; NL000000000B01</span></span></p>";
        }

        public WysiwygTestViewModel()
        {
        }

        /// <summary>
        /// Each call flips the flag, so two calls restore the original value.
        /// </summary>
        void ShowHtml()
        {
            HtmlVisible = !HtmlVisible;
        }

        /// <summary>
        /// Extends the base class's command list with ShowHtmlCommand and returns that same list.
        /// </summary>
        protected override IList<IMvxCommand> InitializeCommands()
        {
            var list = base.InitializeCommands();
            ShowHtmlCommand = new MvxCommand(ShowHtml);
            list.Add(ShowHtmlCommand);
            return list;
        }

    }
}
