/*
 * Dashboard list of widgets: widgets and refresh tasks are registered on it, Clear empties them,
 * and a time-tracking widget is exposed as its own property.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Observables.Widgets;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface IDashboardPresentation
        : IListPresentation<IWidget>
    {
        /// <summary>
        /// allowMultiple defaults to false.
        /// </summary>
        void RegisterWidget(IWidget widget, bool allowMultiple = false);

        void RegisterRefreshTask(Func<Task> refreshTask);

        /// <summary>
        /// Clears RefreshTasks, Observables and SelectedObservables
        /// </summary>
        void Clear();

        TijdregistratieWidget TijdregistratieWidget { get; set; }
    }
}
