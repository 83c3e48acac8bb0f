/*
 * Exposes the fields of an invoice or quote line form as typed properties over the base Form's
 * field store, each keyed by its property name. UpdateForm copies a ProductDienstRegel into the
 * fields, and UpdateFactuurRegel copies the field values back into a line. The pickers are
 * selected by id, so their item lists must already be loaded when UpdateForm runs. Reading a field
 * that was never set depends on the base Form's getters.
 */
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    /// <summary>
    /// Form for one invoice or quote line; the view model builds the fields, UpdateForm fills them
    /// from a line and UpdateFactuurRegel writes them back.
    /// </summary>
    public class FactuurRegelForm : Form
    {
        public QueryablePickerFormField StandaardProduct { get => GetQueryablePickerFormField(nameof(StandaardProduct)); set => SetFormField(value); }
        public DoubleFormField Aantal { get => GetTypedFormField<DoubleFormField>(nameof(Aantal)); set => SetFormField(value); }
        public PickerFormField Eenheid { get => GetPickerFormField(nameof(Eenheid)); set => SetFormField(value); }
        public StringFormField Code { get => GetTypedFormField<StringFormField>(nameof(Code)); set => SetFormField(value); }
        public StringFormField Omschrijving { get => GetTypedFormField<StringFormField>(nameof(Omschrijving)); set => SetFormField(value); }
        public CurrencyFormField PrijsPerEenheidExcl { get => GetTypedFormField<CurrencyFormField>(nameof(PrijsPerEenheidExcl)); set => SetFormField(value); }
        public CurrencyFormField PrijsPerEenheidIncl { get => GetTypedFormField<CurrencyFormField>(nameof(PrijsPerEenheidIncl)); set => SetFormField(value); }
        public PickerFormField BtwPercentage { get => GetPickerFormField(nameof(BtwPercentage)); set => SetFormField(value); }
        public QueryablePickerFormField Tegenrekening { get => GetQueryablePickerFormField(nameof(Tegenrekening)); set => SetFormField(value); }
        public KostenplaatsPickerFormField KostenPlaats { get => GetKostenplaatsPickerFormField(nameof(KostenPlaats)); set => SetFormField(value); }
        public FormField<bool> SaveStandaardProduct { get => GetFormField<bool>(nameof(SaveStandaardProduct)); set => SetFormField(value); }
        public CurrencyFormField Korting { get => GetTypedFormField<CurrencyFormField>(nameof(Korting)); set => SetFormField(value); }
        public PickerFormField KortingSoort { get => GetPickerFormField(nameof(KortingSoort)); set => SetFormField(value); }

        /// <summary>
        /// The pickers must be loaded first. The line keeps no product name, so a linked product
        /// shows the line's description.
        /// </summary>
        public void UpdateForm(ProductDienstRegel regel)
        {
            // A line without ArtikelId clears the product picker.
            StandaardProduct.FormValue = regel.ArtikelId.HasValue
                ? new PickerItem { Id = regel.ArtikelId.ToString(), DisplayName = regel.Omschrijving }
                : null;
            Aantal.FormValue = regel.Aantal;
            // The picker is selected by the unit id as text; a null id passes null.
            Eenheid.SetSelectedById(regel.EenheidId?.ToString());
            Code.FormValue = regel.Code;
            Omschrijving.FormValue = regel.Omschrijving;
            PrijsPerEenheidExcl.FormValue = regel.PrijsPerEenheidExcl;
            PrijsPerEenheidIncl.FormValue = regel.PrijsPerEenheidIncl;
            BtwPercentage.SetSelectedById(regel.BtwCode);
            // The account picker always receives an item, built from the line's id and stored
            // display name, instead of being matched against a loaded list.
            Tegenrekening.FormValue = new PickerItem { Id = regel.TegenrekeningId.ToString(), DisplayName = regel.TegenrekeningDisplayName };
            KostenPlaats.SetSelectedById(regel.KostenplaatsId);
            Korting.FormValue = regel.Korting;
            // The discount kind is selected by the enum's numeric value as text, so the picker ids
            // must be those numbers.
            KortingSoort.SetSelectedById(((int)regel.KortingSoort).ToString());
        }

        /// <summary>
        /// Called after validation, so the required fields hold a value.
        /// </summary>
        public void UpdateFactuurRegel(ProductDienstRegel regel)
        {
            // Picker ids must be integer strings here; int.Parse throws on any other text.
            regel.ArtikelId = StandaardProduct.FormValue != null ? int.Parse(StandaardProduct.FormValue.Id) : (int?)null;
            // An empty quantity is written as 0.
            regel.Aantal = Aantal.FormValue.GetValueOrDefault();
            regel.EenheidId = Eenheid.FormValue != null ? int.Parse(Eenheid.FormValue.Id) : (int?)null;
            regel.Code = Code.FormValue;
            regel.Omschrijving = Omschrijving.FormValue;
            regel.PrijsPerEenheidExcl = PrijsPerEenheidExcl.FormValue;
            regel.PrijsPerEenheidIncl = PrijsPerEenheidIncl.FormValue;
            regel.BtwCode = BtwPercentage.FormValue?.Id;
            // Tegenrekening must hold a value with a numeric id, or this line throws.
            regel.TegenrekeningId = int.Parse(Tegenrekening.FormValue.Id);
            regel.TegenrekeningDisplayName = Tegenrekening.FormValue.DisplayName;
            regel.KostenplaatsId = KostenPlaats.FormValue?.Id;
            regel.Korting = Korting.FormValue;
            // Any selection that is not an EnumPickerItem of KortingSoort, including none, falls
            // back to Percentage.
            regel.KortingSoort = (KortingSoort.FormValue as EnumPickerItem<KortingSoort>)?.EnumValue ?? Models.Enums.KortingSoort.Percentage;
        }
    }
}
