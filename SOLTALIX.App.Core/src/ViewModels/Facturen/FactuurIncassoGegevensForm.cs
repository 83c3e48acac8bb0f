/*
 * Holds the editable direct-debit mandate details of an invoice as form fields and copies them
 * between those fields and a FactuurIncassoGegevens model. UpdateForm loads a model's values into
 * the fields, and UpdateIncassoGegevens writes the fields back onto a model. The mandate type goes
 * through a picker whose item ids are the enum's numeric values as text. On the way back, the
 * signing date is cut to its calendar day and converted to UTC. The fields themselves are stored
 * by the base Form, keyed by property name.
 */
using System;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using MvvmCross.Binding.Localization;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    /// <summary>
    /// Edit-screen model for the direct-debit mandate details attached to an invoice.
    /// </summary>
    public class FactuurIncassoGegevensForm : Form
    {
        /// <summary>
        /// These length limits are public constants for callers; nothing in this class checks or
        /// trims values against them.
        /// </summary>
        public const int IbanMaxLength = 150;
        public const int NaamMaxLength = 150;
        public const int PlaatsMaxLength = 150;
        public const int MaxLengthKenmerk = 50;
        public const int MaxLengthOmschrijvingRegel = 50;

        /// <summary>
        /// Each property gets and sets its field through the base Form under its own nameof name,
        /// so renaming a property also changes the key its field is stored under.
        /// </summary>
        public PickerFormField MachtigingSoort { get => GetPickerFormField(nameof(MachtigingSoort)); set => SetFormField(value, nameof(MachtigingSoort)); }
        public FormField<string> MachtigingKenmerk { get => GetFormField<string>(nameof(MachtigingKenmerk)); set => SetFormField(value, nameof(MachtigingKenmerk)); }
        public DateFormField MachtigingDatumOndertekening { get => GetDateFormField(nameof(MachtigingDatumOndertekening)); set => SetFormField(value, nameof(MachtigingDatumOndertekening)); }
        public FormField<string> Iban { get => GetFormField<string>(nameof(Iban)); set => SetFormField(value, nameof(Iban)); }
        public FormField<string> Naam { get => GetFormField<string>(nameof(Naam)); set => SetFormField(value, nameof(Naam)); }
        public FormField<string> Plaats { get => GetFormField<string>(nameof(Plaats)); set => SetFormField(value, nameof(Plaats)); }
        public FormField<string> OmschrijvingRegel1 { get => GetFormField<string>(nameof(OmschrijvingRegel1)); set => SetFormField(value, nameof(OmschrijvingRegel1)); }
        public FormField<string> OmschrijvingRegel2 { get => GetFormField<string>(nameof(OmschrijvingRegel2)); set => SetFormField(value, nameof(OmschrijvingRegel2)); }
        public FormField<string> OmschrijvingRegel3 { get => GetFormField<string>(nameof(OmschrijvingRegel3)); set => SetFormField(value, nameof(OmschrijvingRegel3)); }

        /// <summary>
        /// Changes the passed model in place and returns nothing. Text fields are copied as they
        /// are, so null or over-long strings reach the model unchanged.
        /// </summary>
        public void UpdateIncassoGegevens(FactuurIncassoGegevens incassoGegevens)
        {
            // No selection or an unparseable Id saves the enum's default value instead of failing.
            incassoGegevens.MachtigingSoort = MachtigingSoort.FormValue != null && Enum.TryParse(MachtigingSoort.FormValue.Id, out SepaMachtigingSoort machtigingSoortResult)
                ? machtigingSoortResult
                : default(SepaMachtigingSoort);
            // The mandate reference is copied without applying MaxLengthKenmerk.
            incassoGegevens.MachtigingKenmerk = MachtigingKenmerk.FormValue;
            // An empty signing date is saved as DateTime.MinValue, keeping only the day part
            // before the UTC conversion.
            incassoGegevens.DatumOndertekening = MachtigingDatumOndertekening.FormValue.GetValueOrDefault().Date.ToUtcDate();
            incassoGegevens.Iban = Iban.FormValue;
            incassoGegevens.Naam = Naam.FormValue;
            incassoGegevens.Plaats = Plaats.FormValue;
            incassoGegevens.OmschrijvingRegel1 = OmschrijvingRegel1.FormValue;
            incassoGegevens.OmschrijvingRegel2 = OmschrijvingRegel2.FormValue;
            incassoGegevens.OmschrijvingRegel3 = OmschrijvingRegel3.FormValue;
        }

        /// <summary>
        /// Fills every field from the model. Text fields go across unchanged, including null
        /// values. A date with a time part is shown as stored, even though saving it again drops
        /// the time.
        /// </summary>
        public void UpdateForm(FactuurIncassoGegevens incassoGegevens)
        {
            // Mandate type ids are the numeric enum values as text, matching the Enum.TryParse in
            // UpdateIncassoGegevens.
            MachtigingSoort.SetSelectedById(((int)incassoGegevens.MachtigingSoort).ToString("D"));
            MachtigingKenmerk.FormValue = incassoGegevens.MachtigingKenmerk;
            // The stored date goes back unchanged, so a date saved from an empty field comes back
            // as DateTime.MinValue.
            MachtigingDatumOndertekening.FormValue = incassoGegevens.DatumOndertekening;
            Iban.FormValue = incassoGegevens.Iban;
            Naam.FormValue = incassoGegevens.Naam;
            Plaats.FormValue = incassoGegevens.Plaats;
            // The three description lines are separate fields copied one to one; nothing here
            // joins or splits them.
            OmschrijvingRegel1.FormValue = incassoGegevens.OmschrijvingRegel1;
            OmschrijvingRegel2.FormValue = incassoGegevens.OmschrijvingRegel2;
            OmschrijvingRegel3.FormValue = incassoGegevens.OmschrijvingRegel3;
        }
    }
}
