using System.Diagnostics.CodeAnalysis;
using SOLTALIX.Protocol;
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    [ExcludeFromCodeCoverage, XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewTemplates : ResourceDictionary
    {

    }

}
