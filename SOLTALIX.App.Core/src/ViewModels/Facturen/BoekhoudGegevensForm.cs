/*
 * Moves the accounting details for an invoice from form fields into a FactuurBoekhoudGegevens
 * model. The fields are stored in the Form base under each property's own name.
 */
using System;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class BoekhoudGegevensForm : Form
    {
        public const int MaxLengthMutatieOmschrijving = 200;

        public QueryablePickerFormField DebiteurenRekening { get => GetQueryablePickerFormField(nameof(DebiteurenRekening)); set => SetFormField(value, nameof(DebiteurenRekening)); }
        public FormField<string> MutatieOmschrijving { get => GetFormField<string>(nameof(MutatieOmschrijving)); set => SetFormField(value, nameof(MutatieOmschrijving)); }

        internal void UpdateBoekhoudGegevens(FactuurBoekhoudGegevens boekhoudGegevens)
        {
            // A debtor account must be picked and its Id must be a decimal integer string, or
            // Int32.Parse throws.
            boekhoudGegevens.DebiteurenRekeningId = Int32.Parse(DebiteurenRekening.FormValue.Id);
            boekhoudGegevens.MutatieOmschrijving = MutatieOmschrijving.FormValue;
        }
    }
}
