/*
 * Shows how many characters of a bound PIN string have been entered by filling that many of five
 * dot views and clearing the rest, with the two-way bindable property triggering the refresh on
 * each value change.
 */
using SOLTALIX.App.Core.Ui.CustomElements;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class PincodeView : StackLayout
    {
        public static readonly BindableProperty PincodeProperty =
            BindableProperty.Create(nameof(Pincode), typeof(string), typeof(PincodeView), string.Empty, BindingMode.TwoWay, null, OnPincodeChanged);


        private PinDotView[] _pinDotViews;


        public string Pincode
        {
            get { return (string)GetValue(PincodeProperty); }
            set { SetValue(PincodeProperty, value); }
        }


        public PincodeView()
        {
            InitializeComponent();

            // The dot fields are created from the XAML by InitializeComponent, so this array must
            // be built after that call.
            _pinDotViews = new PinDotView[5] { dot1, dot2, dot3, dot4, dot5 };
        }


        private static void OnPincodeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PincodeView)bindable).UpdatePindots();
        }

        private void UpdatePindots()
        {
            // A null PIN counts as length zero, which clears every dot.
            var pincodeLengthInt = Pincode?.Length ?? 0;

            // The PIN length is expected to be at most five, the number of dots; for example,
            // "123" fills dots 0 to 2 and the next loop clears 3 and 4.
            for (int i = 0; i < pincodeLengthInt; i++)
            {
                _pinDotViews[i].Filled = true;
            }

            for (int i = pincodeLengthInt; i < 5; i++)
            {
                _pinDotViews[i].Filled = false;
            }
        }
    }
}
