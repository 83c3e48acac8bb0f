using SOLTALIX.App.Core.Ui.Controls;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Styles
{
    /// <summary>
    /// This class contains labels style in Core.
    /// </summary>    
    public partial class LabelStyles : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelStyles"/> class.
        /// </summary>
        public LabelStyles()
        {
            // Loads the paired XAML; without this call the dictionary holds none of the label
            // styles.
            InitializeComponent();
        }
    }
}
