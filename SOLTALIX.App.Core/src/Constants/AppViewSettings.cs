/*
 * Maps each AppView enum value to its view model type, icon resource name, "Meer" menu group and
 * menu position, and filters the enum down to the views the current user may open.
 * GetAllPossibleAppViews walks every enum value and keeps those that pass both the permission
 * check on the mapped view model type and the environment check. Each kept value becomes an
 * AppViewSetting whose display name is looked up by the enum member's name. CreateMeerMenuItem
 * combines the same lookups into one menu entry. Every lookup switch throws
 * NotImplementedException for a value it does not list, so a new AppView member needs a case in
 * each lookup it reaches.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.AppSettings;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.ViewModels.WinstEnVerlies;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.ViewModels.Uren;
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Localization;
using SOLTALIX.App.Core.ViewModels.Offertes;

namespace SOLTALIX.App.Core.Constants
{
    public static class AppViewSettings
    {
        /// <summary>
        /// Group returned for the report-style views (Balans, WinstVerlies, OpenPosten, Mutaties);
        /// the other menu views get GroupNone.
        /// </summary>
        public const string GroupOverzichten = "Overzichten";
        public const string GroupNone = "";

        /// <summary>
        /// The display name comes from the text source keyed by the enum name, so AppView.Facturen
        /// is localized through GetText("Facturen").
        /// </summary>
        public static List<AppViewSetting> GetAllPossibleAppViews(IMvxLanguageBinder sharedTextSource)
        {
            // Enum.GetValues yields members in ascending numeric order, so the returned list
            // follows the enum's order; menu ordering is carried separately in MeerPosition.
            var allAppViews = Enum.GetValues(typeof(AppView)).Cast<AppView>().ToList();

            var returnList = new List<AppViewSetting>();

            for (int i = 0; i < allAppViews.Count; i++)
            {
                var view = allAppViews[i];

                // HasPermissionForView is evaluated first, so GetViewModelForView runs for every
                // enum value, including Mutaties in production; a value missing from that switch
                // throws and aborts the whole list rather than being skipped.
                if (HasPermissionForView(view) && IsEnabledInEnvironment(view))
                {
                    // Only Meer gets HasFixedPosition, and its position of -1 places it before
                    // Dashboard at 0.
                    returnList.Add(new AppViewSetting()
                    {
                        View = view,
                        DisplayName = sharedTextSource.GetText(view.ToString()),
                        MeerPosition = GetMeerMenuPosition(view),
                        HasFixedPosition = view == AppView.Meer
                    });
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns false only for Mutaties, and only when Endpoints.IsProduction is set; outside
        /// production every view is enabled.
        /// </summary>
        public static bool IsEnabledInEnvironment(AppView appView)
        {
            if (Endpoints.IsProduction)
            {
                switch (appView)
                {
                    case AppView.Mutaties:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Permission is judged on the view model type, not the enum value; the out array of
        /// permission keys is discarded, so callers only learn allowed or not.
        /// </summary>
        public static bool HasPermissionForView(AppView view)
        {
            return PermissionChecker.CheckPermissions(GetViewModelForView(view), out PermissionKey[] _);
        }

        /// <summary>
        /// Throws NotImplementedException for an unlisted value, which also makes
        /// HasPermissionForView and CreateMeerMenuItem throw for it.
        /// </summary>
        public static Type GetViewModelForView(AppView view)
        {

            switch (view)
            {
                case AppView.Balans:
                    return typeof(BalansOverzichtViewModel);
                case AppView.Bestanden:
                    return typeof(FilesOverzichtenViewModel);
                case AppView.Dashboard:
                    return typeof(DashboardTabViewModel);
                case AppView.Facturen:
                    return typeof(FacturenViewModel);
                case AppView.Meer:
                    return typeof(MeerTabViewModel);
                case AppView.Mutaties:
                    return typeof(MutatieOverzichtViewModel);
                case AppView.OpenPosten:
                    return typeof(OpenPostenViewModel);
                case AppView.Relaties:
                    return typeof(RelatiesViewModel);
                case AppView.Uren:
                    return typeof(UrenViewModel);
                case AppView.WinstVerlies:
                    return typeof(WinstEnVerliesOverzichtViewModel);
                case AppView.Offertes:
                    return typeof(OffertesViewModel);
                default:
                    throw new NotImplementedException($"Viewmodel for view type {view} not specified");
            }
        }

        public static string GetIconNameForView(AppView view)
        {
            switch (view)
            {
                case AppView.Balans:
                    return "balans_icon";
                case AppView.Bestanden:
                    return "folder_icon";
                case AppView.Dashboard:
                    return "dashboard_icon";
                case AppView.Facturen:
                    return "facturen_icon";
                case AppView.Meer:
                    return "horizontal_more_icon";
                case AppView.Mutaties:
                    return "mutaties_icon";
                case AppView.OpenPosten:
                    return "openposten_icon";
                case AppView.Relaties:
                    return "relations";
                case AppView.Uren:
                    return "uren_icon";
                case AppView.WinstVerlies:
                    return "winstverlies_icon";
                case AppView.Offertes:
                    return "offertes_icon";
                default:
                    throw new NotImplementedException($"Icon for view type {view} not specified");
            }
        }

        /// <summary>
        /// Calling this with AppView.Meer throws, because GetMeerMenuGroupForView has no case for
        /// Meer.
        /// </summary>
        public static MeerMenuItem CreateMeerMenuItem(AppView view, IMvxLanguageBinder sharedTexSource)
        {
            return new MeerMenuItem
            {
                Group = GetMeerMenuGroupForView(view),
                ViewModelType = GetViewModelForView(view),
                PageName = sharedTexSource.GetText(view.ToString()),
                Position = GetMeerMenuPosition(view),
                Icon = GetIconNameForView(view)
            };
        }

        /// <summary>
        /// Splits menu views into an ungrouped set and the Overzichten set; Meer is not listed and
        /// throws.
        /// </summary>
        private static string GetMeerMenuGroupForView(AppView view)
        {
            switch (view)
            {
                case AppView.Dashboard:
                case AppView.Facturen:
                case AppView.Relaties:
                case AppView.Uren:
                case AppView.Bestanden:
                case AppView.Offertes:
                    return GroupNone;

                case AppView.Balans:
                case AppView.WinstVerlies:
                case AppView.OpenPosten:
                case AppView.Mutaties:
                    return GroupOverzichten;
                default:
                    throw new NotImplementedException($"Meer menu group for {view} not specified");
            }
        }

        /// <summary>
        /// Ungrouped views take 0 to 5 and Overzichten views take 104 to 107, so sorting by
        /// position keeps the whole group after the top-level entries; for example, Balans at 104
        /// follows Bestanden at 5.
        /// </summary>
        private static int GetMeerMenuPosition(AppView view)
        {
            switch (view)
            {
                case AppView.Meer:
                    return -1;
                case AppView.Dashboard:
                    return 0;
                case AppView.Facturen:
                    return 1;
                case AppView.Offertes:
                    return 2;
                case AppView.Relaties:
                    return 3;
                case AppView.Uren:
                    return 4;
                case AppView.Bestanden:
                    return 5;

                case AppView.Balans:
                    return 100 + 4;
                case AppView.WinstVerlies:
                    return 100 + 5;
                case AppView.OpenPosten:
                    return 100 + 6;
                case AppView.Mutaties:
                    return 100 + 7;
                default:
                    throw new NotImplementedException($"Position for view type {view} not specified");
            }
        }
    }
}
