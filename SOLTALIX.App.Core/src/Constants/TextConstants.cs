/*
 * Names for the localized text resources: a general namespace, a resource folder path and one name
 * per text topic, with Topics listing those topics. PickerItemConfig pairs GeneralNamespace with
 * SharedResources to build a language binder.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Constants
{
    public static class TextConstants
    {
        public const string GeneralNamespace = "SOLTALIX.App";

        public const string RootFolderForResources = "AppResources/Text";

        public const string SharedResources = "Shared";
        public const string ErrorResources = "GenericErrors";
        public const string Validation = "Validation";
        public const string Biometric = "Biometric";
        public const string Bestanden = "Bestanden";

        public const string Widgets = "Widgets";
        public const string WinstEnVerlies = "WinstEnVerlies";
        public const string OpenPosten = "OpenPosten";
        public const string Auth = "Auth";

        public const string BasePresentation = "BasePresentation";
        public const string PhotoProvider = "PhotoProvider";
        public const string FileProvider = "FileProvider";

        /// <summary>
        /// The member name is plural, but the resource name is Relatie.
        /// </summary>
        public const string Relaties = "Relatie";
        public const string Contact = "Contact";
        public const string Facturen = "Facturen";
        public const string Uren = "Uren";
        public const string Mutaties = "Mutaties";
        public const string Offertes = "Offertes";

        public const string TelerikRichTextEditor = "TelerikRichTextEditor";


        /// <summary>
        /// Contains all nineteen topic constants declared above, but not GeneralNamespace or
        /// RootFolderForResources. A new topic is only included if it is added here as well.
        /// </summary>
        public static readonly IList<string> Topics = new List<string>
        {
            SharedResources,
            ErrorResources,
            Validation,
            Biometric,
            Bestanden,
            Widgets,
            WinstEnVerlies,
            OpenPosten,
            Auth,
            BasePresentation,
            PhotoProvider,
            FileProvider,
            Relaties,
            Facturen,
            Uren,
            Mutaties,
            Offertes,
            Contact,
            TelerikRichTextEditor
        };
    }
}
