/*
 * Defines the fields of an Offerte form and the validation rules each must pass. Each property
 * looks up a typed field by its key in the base form. InitializeForm attaches validators and
 * picker item types to those fields, and UpdateModel copies the form back into the model. The BTW
 * picker is the only field with a setter, because OfferteFormViewModel replaces it with an enum
 * picker after construction, and it is copied into the model by hand.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.TextProviders;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
    public class OfferteForm : Form<Models.Offerte>
    {
        /// <summary>
        /// Length limit shared by OfferteNummer and Kenmerk.
        /// </summary>
        private const int MaxLengthOf50 = 50;
        /// <summary>
        /// Length limit shared by both note fields, internal and public.
        /// </summary>
        private const int MaxLengthNotities = 1500;
        /// <summary>
        /// A new binder is built on every read of this property.
        /// </summary>
        public IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");

        public PickerFormField Status => GetPickerFormField("StatusId");
        public StringFormField OfferteNummer => GetTypedFormField<StringFormField>("OfferteNummer");
        public PickerFormField InBehandelingBij => GetPickerFormField("BehandelGebruikerId");
        public QueryablePickerFormField Relatie => GetQueryablePickerFormField("RelatieId");
        public StringFormField Kenmerk => GetTypedFormField<StringFormField>("Kenmerk");
        public DateFormField Datum => GetDateFormField("Datum");
        public DateFormField Vervaldatum => GetDateFormField("Vervaldatum");
        public PickerFormField Sjabloon => GetPickerFormField("SjabloonId");
        public StringFormField NotitieIntern => GetTypedFormField<StringFormField>("NotitieIntern");
        public StringFormField NotitiePubliek => GetTypedFormField<StringFormField>("NotitiePubliek");

        public PickerFormField InclusiefExclusiefBtw
        {
            get => GetPickerFormField("InclusiefExclusiefBtw");
            // Stores the replacement under the same key the getter reads, so later reads return
            // the enum field that the view model's CreateForm assigns.
            set => SetFormField(value, "InclusiefExclusiefBtw");
        }

        public OfferteForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        /// <summary>
        /// Status, Relatie, Sjabloon, OfferteNummer and both dates must be filled, text fields get
        /// length caps, and dates must fall between the shared minimum and maximum.
        /// InBehandelingBij gets no validator here; the view model adds a not-null check only when
        /// its picker has items.
        /// </summary>
        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            Status.Validators = new List<FormFieldValidator<IPickerItem>>
            {
                FormFieldValidator.NotNullValidator<IPickerItem>()
            };
            OfferteNummer.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.NotNullValidator<string>(),
                FormFieldValidator.MaxStringLengthValidator(MaxLengthOf50)
            };
            Relatie.Validators = new List<FormFieldValidator<IPickerItem>>
            {
                FormFieldValidator.NotNullValidator<IPickerItem>()
            };
            Kenmerk.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.MaxStringLengthValidator(MaxLengthOf50)
            };
            Datum.Validators = new List<FormFieldValidator<System.DateTime?>>
            {
                FormFieldValidator.NotNullValidator<System.DateTime?>(),
                FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate),
            };
            Vervaldatum.Validators = new List<FormFieldValidator<System.DateTime?>>
            {
                FormFieldValidator.NotNullValidator<System.DateTime?>(),
                FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate),
            };
            Sjabloon.Validators = new List<FormFieldValidator<IPickerItem>>
            {
                FormFieldValidator.NotNullValidator<IPickerItem>()
            };
            NotitieIntern.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.MaxStringLengthValidator(MaxLengthNotities)
            };
            NotitiePubliek.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.MaxStringLengthValidator(MaxLengthNotities)
            };
            // Only the handler picker is marked refreshable, and the item type tells each picker
            // which list it holds.
            InBehandelingBij.Refreshable = true;
            InBehandelingBij.PickerItemType = Constants.Enums.PickerItemType.Users;
            Relatie.PickerItemType = Constants.Enums.PickerItemType.Relaties;
            Status.PickerItemType = Constants.Enums.PickerItemType.Offertestatussen;
            Sjabloon.PickerItemType = Constants.Enums.PickerItemType.OfferteSjablonen;
        }

        public override void UpdateModel(Models.Offerte model)
        {
            base.UpdateModel(model);
            // After the base copy, the BTW choice is taken from the selected item's EnumValue. A
            // selection of type EnumPickerItem is required, because a null or differently typed
            // value makes the as-cast null and the member access throws NullReferenceException.
            model.InclusiefExclusiefBtw = (InclusiefExclusiefBtw.FormValue as Models.Pickers.EnumPickerItem<Models.Enums.InclusiefExclusiefBtw>).EnumValue;
        }
    }
}
