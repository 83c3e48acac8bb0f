/*
 * Kinds of bookkeeping entries, from opening balance through invoices and payments to journal
 * entries.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum MutatieSoort
    {
        OpeningsSaldo,
        FactuurOntvangen,
        FactuurVerstuurd,
        FactuurbetalingOntvangen,
        FactuurbetalingVerstuurd,
        GeldOntvangen,
        GeldUitgegeven,
        Memoriaal
    }
}
