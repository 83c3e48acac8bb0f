/*
 * Declares three parameterless asynchronous queries, each returning its own comparison or overview
 * DTO type.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IDashboardClient
    {
        Task<WinstVerliesComparisonDto> GetWinstVerliesComparison();
        Task<SaldoBetalingsMiddelenOverviewDto> GetSaldoBetalingsmiddelen();
        Task<OpenPostenSaldoOverviewDto> GetSaldoOpenPosten();
    }
}
