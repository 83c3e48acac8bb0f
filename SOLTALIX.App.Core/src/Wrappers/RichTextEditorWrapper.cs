using System.Threading.Tasks;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core.Wrappers
{
	public class RichTextEditorWrapper : IRichTextEditorWrapper
	{
		/// <summary>
		/// Returns Cancel true with a null NewValue whenever the editor returns no result or was
		/// not saved; only a saved result carries the html.
		/// </summary>
		public async Task<(bool Cancel, string NewValue)> EditRichText(string title, string html)
		{
			var result = await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<RichtTextEditorViewModel, RichtTextEditorViewModel.Parameter, RichtTextEditorViewModel.Result>(new RichtTextEditorViewModel.Parameter { Html = html, Title = title });
			if (result != null && result.Saved)
			{
				return (false, result.Html);
			}

			return (true, null);
		}
	}
}
