/*
 * General ledger entries list for one ledger account and one period, each set through its own
 * setter, with a Saldo value and a CanLoadMore flag.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface IGrootboekPresentation : IListPresentation<GrootboekOverzichtRegel>
    {
        double Saldo { get; set; }
        bool CanLoadMore { get; }

        void SetSelectedGrootboek(int grootboekId);
        void SetSelectedPeriod(Period period);
    }
}
