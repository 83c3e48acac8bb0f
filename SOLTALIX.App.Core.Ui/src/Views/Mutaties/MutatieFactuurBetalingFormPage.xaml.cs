namespace SOLTALIX.App.Core.Ui.Views.Mutaties
{
  using System.ComponentModel;

  using SOLTALIX.App.Core.ViewModels.Mutaties;
  using SOLTALIX.App.Core.Ui.Presenters.Attributes;

  /// <summary>
  /// This <see cref="Xamarin.Forms.ContentPage"/> holds the Forms that are used to
  /// register a payment of one or more invoices.
  /// <para>
  /// This <see cref="Xamarin.Forms.ContentPage"/> shows the selected open items, their total
  /// and the Forms that are used to enter the payment.
  /// </para>
  /// </summary>
  [DesignTimeVisible(false)]
  [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
  public partial class MutatieFactuurBetalingFormPage : BaseTypes.BaseModalPage<MutatieFactuurBetalingFormViewModel>
  {

    #region Constructors

    /// <summary>
    /// Initialises a new instance of the <see cref="MutatieFactuurBetalingFormPage"/> class.
    /// <para>All <see cref="Xamarin.Forms.View"/> controls are initialised.</para>
    /// </summary>
    public MutatieFactuurBetalingFormPage()
    {
      // Builds the controls declared in the XAML and applies their bindings to the view model, so
      // it must run before any named control or binding on this page is used; without it the page
      // stays empty.
      this.InitializeComponent();
    }

    #endregion
  }
}
