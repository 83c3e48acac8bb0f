/*
 * Holds a balance sheet overview for a chosen date. Date and ShowGroups are read-only here and
 * change only through UpdateDate and UpdateShowGroups, while Initialize loads the overview.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface IBalansPresentation
    {
        BalansOverzicht Overzicht { get; set; }

        Task<ServiceResult> Initialize();

        bool Refreshing { get; set; }

        DateTime Date { get; }

        void UpdateDate(DateTime date);
        void UpdateShowGroups(bool showGroups);

        bool ShowGroups { get; }
    }
}
