/*
 * Builds the relation form page entirely in code. It fills one StackLayout with header labels,
 * fields and sections, then wraps it in a ContentView that uses the shared form page template.
 * Each field's value is bound by path to the view model's Form members. Sections are shown or
 * hidden through view model flags such as IsLid and IsParticulier, mostly through the inverse
 * boolean converter.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.Ui.Behaviors;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Controls.FormControls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    [DesignTimeVisible(false)]
    [SOLTALIX.App.Core.Ui.Presenters.Attributes.ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
    {
        public RelatieFormPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            This = this;
            SetBinding(TitleProperty, new Binding("Title"));
            BackgroundColor = (Color)FindResource("White");

            var inverseBoolean = (IValueConverter)FindResource("InverseBooleanConverter");

            var contentView = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("FormPageTemplate")
            };
            var content = new StackLayout();

            content.Children.Add(CreateHeaderLabel("Basisgegevens"));

            var bedrijfOfParticulier = new FormPickerField();
            bedrijfOfParticulier.SetBinding(IsVisibleProperty, new Binding("IsLid", converter: inverseBoolean));
            AddField(content, bedrijfOfParticulier, FormPickerField.ValueProperty, "Form.BedrijfOfParticulier");

            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Code");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Bedrijf");

            var kvkNummer = new StringEntryFormField();
            kvkNummer.SetBinding(IsVisibleProperty, new Binding("IsParticulier", converter: inverseBoolean));
            AddField(content, kvkNummer, StringEntryFormField.ValueProperty, "Form.KvkNummer");

            var contactpersoon = new StringEntryFormField();
            contactpersoon.SetBinding(IsVisibleProperty, new Binding("IsParticulier", converter: inverseBoolean));
            AddField(content, contactpersoon, StringEntryFormField.ValueProperty, "Form.Contactpersoon");

            AddField(content, new FormPickerField(), FormPickerField.ValueProperty, "Form.Geslacht");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Aanhef");

            var inactief = new BooleanFormField();
            inactief.SetBinding(IsVisibleProperty, "InactiefFieldEnabled");
            AddField(content, inactief, BooleanFormField.ValueProperty, "Form.Inactief");

            var vestigingsadresLabel = CreateHeaderLabel("Vestigingsadres");
            vestigingsadresLabel.SetBinding(IsVisibleProperty, new Binding("IsLid", converter: inverseBoolean));
            content.Children.Add(vestigingsadresLabel);

            var adresLabel = CreateHeaderLabel("Adres");
            adresLabel.SetBinding(IsVisibleProperty, "IsLid");
            content.Children.Add(adresLabel);

            var vestigingsAdres = new AddressFormView();
            vestigingsAdres.SetBinding(AddressFormView.AdresFieldProperty, "Form.VestigingsAdresAdres");
            vestigingsAdres.SetBinding(AddressFormView.LandFieldProperty, "Form.VestigingsAdresLand");
            vestigingsAdres.SetBinding(AddressFormView.PlaatsFieldProperty, "Form.VestigingsAdresPlaats");
            vestigingsAdres.SetBinding(AddressFormView.PostcodeFieldProperty, "Form.VestigingsAdresPostcode");
            vestigingsAdres.SetBinding(AddressFormView.PostcodeSearchEnabledProperty, new Binding("VestigingsAdresPostcodeSearchEnabled", BindingMode.TwoWay));
            content.Children.Add(vestigingsAdres);

            var postadresSection = new StackLayout();
            postadresSection.SetBinding(IsVisibleProperty, new Binding("IsLid", converter: inverseBoolean));
            postadresSection.Children.Add(CreateHeaderLabel("Postadres"));
            AddField(postadresSection, new BooleanFormField(), BooleanFormField.ValueProperty, "Form.PostAdresIsVestigingsAdres");

            var postAdres = new AddressFormView();
            postAdres.SetBinding(AddressFormView.AdresFieldProperty, "Form.PostAdresAdres");
            postAdres.SetBinding(IsVisibleProperty, new Binding("Form.PostAdresIsVestigingsAdres.FormValue", converter: inverseBoolean));
            postAdres.SetBinding(AddressFormView.LandFieldProperty, "Form.PostAdresLand");
            postAdres.SetBinding(AddressFormView.PlaatsFieldProperty, "Form.PostAdresPlaats");
            postAdres.SetBinding(AddressFormView.PostcodeFieldProperty, "Form.PostAdresPostcode");
            postAdres.SetBinding(AddressFormView.PostcodeSearchEnabledProperty, new Binding("PostAdresPostcodeSearchEnabled", BindingMode.TwoWay));
            postadresSection.Children.Add(postAdres);
            content.Children.Add(postadresSection);

            content.Children.Add(CreateHeaderLabel("Contactgegevens"));
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Telefoonnummer");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.MobielNummer");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.FaxNummer");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Email");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.EmailFacturen");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.EmailHerinneringen");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Website");

            content.Children.Add(CreateHeaderLabel("Betaalgegevens"));
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Iban");
            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Bic");
            AddField(content, new BooleanFormField(), BooleanFormField.ValueProperty, "Form.HasSepaMachtiging");

            var sepaSection = new StackLayout();
            var fadeIn = new FadeInBehavior();
            fadeIn.SetBinding(FadeInBehavior.ShowProperty, "Form.HasSepaMachtiging.FormValue");
            sepaSection.Behaviors.Add(fadeIn);
            AddField(sepaSection, new FormPickerField(), FormPickerField.ValueProperty, "Form.SepaMachtigingSoort");
            AddField(sepaSection, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.SepaMachtigingId");
            AddField(sepaSection, new DateFormField(), DateFormField.ValueProperty, "Form.SepaMachtigingDatumOndertekening");
            content.Children.Add(sepaSection);

            content.Children.Add(CreateHeaderLabel("MailEnHerken"));
            AddField(content, new BooleanFormField(), BooleanFormField.ValueProperty, "Form.MenhAllowMail");
            AddField(content, new BooleanFormField(), BooleanFormField.ValueProperty, "Form.MenhAllowHerken");

            var customFieldsLabel = CreateHeaderLabel("CustomFields");
            customFieldsLabel.SetBinding(IsVisibleProperty, new Binding("CustomFieldFormFields", converter: (IValueConverter)FindResource("IsNotEmptyListConverter")));
            content.Children.Add(customFieldsLabel);

            var customFields = new StackLayout();
            BindableLayout.SetItemTemplateSelector(customFields, (DataTemplateSelector)FindResource("FormTemplateSelector"));
            customFields.SetBinding(BindableLayout.ItemsSourceProperty, "CustomFieldFormFields");
            content.Children.Add(customFields);

            content.Children.Add(CreateHeaderLabel("Overig"));

            var btwNummer = new StringEntryFormField();
            btwNummer.SetBinding(IsVisibleProperty, new Binding("IsParticulier", converter: inverseBoolean));
            AddField(content, btwNummer, StringEntryFormField.ValueProperty, "Form.BtwNummer");

            AddField(content, new StringEntryFormField(), StringEntryFormField.ValueProperty, "Form.Soort");
            AddField(content, new SearchablePickerFormField(), SearchablePickerFormField.ValueProperty, "Form.StandaardGrootboekRekening");

            var betalingsTermijn = new IntegerFormField();
            betalingsTermijn.SetValue(IntegerFormField.AllowNegativeInputProperty, false);
            AddField(content, betalingsTermijn, IntegerFormField.ValueProperty, "Form.BetalingsTermijnDagen");

            AddField(content, new StringFormEditor(), StringFormEditor.ValueProperty, "Form.Notitie");
            AddField(content, new BooleanFormField(), BooleanFormField.ValueProperty, "Form.GeenEmail");

            var nieuwsbriefSection = new StackLayout { Spacing = 0 };
            nieuwsbriefSection.SetBinding(IsVisibleProperty, "ShowNieuwsbriefGroepen");
            nieuwsbriefSection.Children.Add(CreateHeaderLabel("Nieuwsbriefgroepen"));

            var nieuwsbriefGroepTemplate = new DataTemplate(LoadNieuwsbriefGroepTemplate);
            var nieuwsbriefGroepen = new StackLayout
            {
                Spacing = 0,
                Resources = new ResourceDictionary { { "NieuwsbriefGroepTemplate", nieuwsbriefGroepTemplate } }
            };
            BindableLayout.SetItemTemplate(nieuwsbriefGroepen, nieuwsbriefGroepTemplate);
            nieuwsbriefGroepen.SetBinding(BindableLayout.ItemsSourceProperty, "NieuwsbriefGroepen");
            nieuwsbriefSection.Children.Add(nieuwsbriefGroepen);
            content.Children.Add(nieuwsbriefSection);

            contentView.Content = content;
            Content = contentView;
        }

        private static object FindResource(string key)
        {
            // Looks only in the application-level dictionary, so resources defined on this page
            // are not found here.
            return Application.Current.Resources[key];
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            var label = new Label
            {
                Margin = new Thickness(0, 16, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("HeaderLabelStyle")
            };
            // The key goes to the Language converter as its parameter, so the text is
            // re-translated whenever TextSource changes.
            label.SetBinding(Label.TextProperty, new Binding("TextSource", converter: (IValueConverter)FindResource("Language"), converterParameter: textKey));
            return label;
        }

        private static T AddField<T>(Layout<View> parent, T field, BindableProperty valueProperty, string path) where T : View
        {
            // Binds the value to the path, adds the field to the parent, and returns it so callers
            // can keep configuring it.
            field.SetBinding(valueProperty, path);
            parent.Children.Add(field);
            return field;
        }
    }
}
