/*
 * Copies invoice data between a Factuur model and named form fields that are kept in the Form
 * base. UpdateForm loads an invoice into the fields, and UpdateFactuur writes them back to the
 * model. On the way back, picker selections become integer ids, empty nullable inputs become
 * defaults, and the VAT mode becomes an enum through GetCurrentInclusiefExclusiefBtwSetting. Each
 * property gets and sets its field by its own name.
 */
using System;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class FactuurForm : Form
    {
        public const int MaxValueBetalingsTemrijn = 99999;
        public const int MinValueBetalingsTermijn = 0;
        public const int MaxLengthFactuurTekst = 35_000;
        public static int FactuurNummerMaxLength = 50;

        /// <summary>
        /// The isBtwPlichtig and hasBoekhoudModule flags can override what the user entered, so the
        /// model may differ from the form.
        /// </summary>
        public void UpdateFactuur(Factuur factuur, bool isBtwPlichtig, bool hasBoekhoudModule)
        {
            factuur.FactuurNummer = Nummer.FormValue;
            // When no relation is picked, RelatieId becomes 0 and RelatieNaam becomes null instead
            // of throwing.
            factuur.RelatieId = Relatie.FormValue != null ? Int32.Parse(Relatie.FormValue.Id) : 0;
            factuur.RelatieNaam = Relatie.FormValue?.DisplayName;
            factuur.InclusiefExclusiefBtw = GetCurrentInclusiefExclusiefBtwSetting(isBtwPlichtig);
            // An empty date becomes DateTime.MinValue, and its time part is dropped before
            // conversion.
            factuur.FactuurDatum = Datum.FormValue.GetValueOrDefault().Date.ToUtcDate();
            factuur.Kenmerk = Kenmerk.FormValue;
            // An empty payment term is stored as 0 days.
            factuur.BetalingsTermijn = BetalingstermijnDagen.FormValue.GetValueOrDefault();
            factuur.FactuurTekst = FactuurTekst.FormValue;
            factuur.FactuurSjabloonId = FactuurSjabloon.FormValue != null ? Int32.Parse(FactuurSjabloon.FormValue.Id) : 0;
            factuur.FactuurSjabloonNaam = FactuurSjabloon.FormValue?.DisplayName;
            factuur.Incasseren = Incasseren.FormValue;
            factuur.Printen = Printen.FormValue;
            factuur.Emailen = Emailen.FormValue;
            // The ticked box only counts when the accounting module is present.
            factuur.VerwerkenInBoekhouding = VerwerkenInBoekhouding.FormValue && hasBoekhoudModule;
        }

        /// <summary>
        /// VerwerkenInBoekhouding is not loaded back, so that field keeps its current value.
        /// </summary>
        public void UpdateForm(Factuur factuur)
        {
            Nummer.FormValue = factuur.FactuurNummer;
            // A picker item is always created, even for RelatieId 0 with a null name.
            Relatie.FormValue = new Models.Pickers.PickerItem { Id = factuur.RelatieId.ToString(), DisplayName = factuur.RelatieNaam };
            // The "D" format writes the enum as its underlying number, and Enum.TryParse in
            // GetCurrentInclusiefExclusiefBtwSetting accepts numeric strings, so the round trip
            // works.
            InclusiefExclusiefBtw.SetSelectedById(((int)factuur.InclusiefExclusiefBtw).ToString("D"));
            Datum.FormValue = factuur.FactuurDatum;
            Kenmerk.FormValue = factuur.Kenmerk;
            BetalingstermijnDagen.FormValue = factuur.BetalingsTermijn;
            FactuurTekst.FormValue = factuur.FactuurTekst;
            FactuurSjabloon.SetSelectedById(factuur.FactuurSjabloonId.ToString());
            Incasseren.FormValue = factuur.Incasseren;
            Printen.FormValue = factuur.Printen;
            Emailen.FormValue = factuur.Emailen;
        }

        /// <summary>
        /// For example, when isBtwPlichtig is false the result is ExclusiefBtw whatever is picked.
        /// When it is true and nothing is picked, or the Id does not parse, the result falls back
        /// to InclusiefBtw.
        /// </summary>
        public InclusiefExclusiefBtw GetCurrentInclusiefExclusiefBtwSetting(bool isBtwPlichtig)
        {
            if (isBtwPlichtig)
            {
                // The enum is written fully qualified because the InclusiefExclusiefBtw property
                // hides the type name in this class.
                return InclusiefExclusiefBtw.FormValue != null && Enum.TryParse(InclusiefExclusiefBtw.FormValue.Id, out Models.Enums.InclusiefExclusiefBtw result)
                    ? result
                    : Models.Enums.InclusiefExclusiefBtw.InclusiefBtw;
            }

            return Models.Enums.InclusiefExclusiefBtw.ExclusiefBtw;
        }

        public QueryablePickerFormField Relatie { get => GetQueryablePickerFormField(nameof(Relatie)); set => SetFormField(value, nameof(Relatie)); }
        public PickerFormField InclusiefExclusiefBtw { get => GetPickerFormField(nameof(InclusiefExclusiefBtw)); set => SetFormField(value, nameof(InclusiefExclusiefBtw)); }
        public FormField<string> Nummer { get => GetFormField<string>(nameof(Nummer)); set => SetFormField(value, nameof(Nummer)); }
        public DateFormField Datum { get => GetDateFormField(nameof(Datum)); set => SetFormField(value, nameof(Datum)); }
        public FormField<string> Kenmerk { get => GetFormField<string>(nameof(Kenmerk)); set => SetFormField(value, nameof(Kenmerk)); }
        public FormField<int?> BetalingstermijnDagen { get => GetFormField<int?>(nameof(BetalingstermijnDagen)); set => SetFormField(value, nameof(BetalingstermijnDagen)); }
        public FormField<string> FactuurTekst { get => GetFormField<string>(nameof(FactuurTekst)); set => SetFormField(value, nameof(FactuurTekst)); }
        public PickerFormField FactuurSjabloon { get => GetPickerFormField(nameof(FactuurSjabloon)); set => SetFormField(value, nameof(FactuurSjabloon)); }
        public FormField<bool> Incasseren { get => GetFormField<bool>(nameof(Incasseren)); set => SetFormField(value, nameof(Incasseren)); }
        public FormField<bool> VerwerkenInBoekhouding { get => GetFormField<bool>(nameof(VerwerkenInBoekhouding)); set => SetFormField(value, nameof(VerwerkenInBoekhouding)); }
        public FormField<bool> Printen { get => GetFormField<bool>(nameof(Printen)); set => SetFormField(value, nameof(Printen)); }
        public FormField<bool> Emailen { get => GetFormField<bool>(nameof(Emailen)); set => SetFormField(value, nameof(Emailen)); }
    }
}
