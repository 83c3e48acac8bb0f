// Stands in for Acr.UserDialogs: the dialog configs and their static defaults.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public static string DefaultOkText { get; set; } = "Ok";

        /// <summary>
        /// The Android dialog theme resource for alerts; null for the platform default.
        /// </summary>
        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class ConfirmConfig
    {
        public static string DefaultOkText { get; set; } = "Ok";

        public static string DefaultCancelText { get; set; } = "Cancel";

        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class PromptConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class ProgressDialogConfig
    {
        public static string DefaultTitle { get; set; } = "Loading";

        public string Title { get; set; } = DefaultTitle;

        /// <summary>
        /// When true, the dialog shows as soon as it is made.
        /// </summary>
        public bool AutoShow { get; set; } = true;
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }

        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

        /// <summary>
        /// Asks for a bottom sheet instead of a centred list where the platform has one.
        /// </summary>
        public bool UseBottomSheet { get; set; }

        /// <summary>
        /// The icon shown on the sheet itself (the app passes its close icon).
        /// </summary>
        public string ItemIcon { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null, string itemIcon = null)
        {
            Text = text;
            Action = action;
            ItemIcon = itemIcon;
        }

        public string Text { get; set; }

        public Action Action { get; set; }

        public string ItemIcon { get; set; }
    }
}
