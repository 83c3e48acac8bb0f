using System;
using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Presenters.Attributes
{
    /// <summary>
    /// A page pushed inside a tab: the tab whose stack holds a page of TabHostViewModelType.
    /// </summary>
    public class InTabContentPagePresentationAttribute : MvxPagePresentationAttribute
    {
        public Type TabHostViewModelType { get; set; }
    }
}
