/*
 * Builds preconfigured period, radio and picker form fields whose texts come from localized text
 * resources. The enum-based builders turn each value of the enum into a picker item. Each item's
 * display text is looked up under an optional prefix plus the member name. The builder then picks
 * the item equal to the requested default as DefaultValue. The picker variant orders items by a
 * fixed list when GetEnumSortOrder supplies one and by display text otherwise, while the radio
 * variant keeps the order Enum.GetValues returns.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.TextProviders;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Forms.Helpers
{
    public static class FormFieldHelper
    {
        /// <summary>
        /// Built on first access through SharedTextResource and reused afterwards, so the "Shared"
        /// binder is created at most once.
        /// </summary>
        private static readonly Lazy<IMvxLanguageBinder> _sharedTextResource
                = new Lazy<IMvxLanguageBinder>(() => new MvxLanguageBinder("SOLTALIX.App", "Shared"));

        private static IMvxLanguageBinder SharedTextResource => _sharedTextResource.Value;

        /// <summary>
        /// Return a new PeriodFormField with preset labels from the shared textresource
        /// </summary>
        /// <returns></returns>
        public static PeriodFormField PeriodFormField()
        {
            return new PeriodFormField()
            {
                StartDateLabel = SharedTextResource.GetText("From"),
                EndDateLabel = SharedTextResource.GetText("To")
            };
        }

        /// <summary>
        /// Returns a Radio formfield with a ascending and descending value and the standard shared text labels
        /// </summary>
        /// <returns></returns>
        public static RadioFormField ListSortDirectionFormField(ListSortDirection defaultValue = ListSortDirection.Ascending)
        {
            // Ascending carries IsSelected whatever defaultValue is; the requested default is
            // applied separately through DefaultValue below.
            var pickerItems = new List<Models.View.IPickerItem>
            {
                new ListSortDirectionPicker {   DisplayName = SharedTextResource.GetText("Ascending"), ListSortDirection = ListSortDirection.Ascending, IsSelected = true},
                new ListSortDirectionPicker {   DisplayName = SharedTextResource.GetText("Descending"), ListSortDirection = ListSortDirection.Descending }
            };
            return new RadioFormField()
            {
                Label = "",
                PickerItems = pickerItems,
                DefaultValue = pickerItems.First(x => x.Id == defaultValue.ToString("D"))
            };
        }

        public static PickerFormField EnumFormField<TEnum>(string formFieldLabel, IMvxLanguageBinder textSource, TEnum defaultValue = default(TEnum), string textSourcePrefix = null, string propertyName = null) where TEnum : struct, Enum, IConvertible, IComparable, IFormattable
        {
            var enumValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
            List<EnumPickerItem<TEnum>> pickerList = new List<EnumPickerItem<TEnum>>();
            foreach (var enumValue in enumValues)
            {
                // A null textSourcePrefix interpolates as nothing, so for member Datum the key is
                // just "Datum"; with prefix "Sort" it would be "SortDatum".
                pickerList.Add(new EnumPickerItem<TEnum> { DisplayName = textSource.GetText($"{textSourcePrefix}{enumValue}"), EnumValue = enumValue });
            }

            var orderedPickerList = GetEnumSortOrder<TEnum>();

            // Enums with a fixed order sort by position in that list, and a member missing from it
            // gets IndexOf -1 and lands first. Other enums sort by translated display text, so
            // their order can vary by language.
            pickerList = orderedPickerList != null ? pickerList.OrderBy(e => orderedPickerList.IndexOf(e.EnumValue)).ToList() : pickerList.OrderBy(e => e.DisplayName).ToList();

            return new PickerFormField
            {
                Label = formFieldLabel,
                PickerItems = pickerList,
                DefaultValue = pickerList.First(x => x.EnumValue.Equals(defaultValue)),
                PropertyName = propertyName,
                PickerItemType = PickerItemType.Other,
                Refreshable = false
            };
        }

        /// <summary>
        /// Same item building as EnumFormField but unsorted and with an empty label, so items keep
        /// ascending underlying-value order.
        /// </summary>
        public static RadioFormField EnumRadioFormField<TEnum>(IMvxLanguageBinder textSource, TEnum defaultValue = default, string textSourcePrefix = null, string propertyName = null) where TEnum : struct, Enum, IConvertible, IComparable, IFormattable
        {
            var enumValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
            List<EnumPickerItem<TEnum>> pickerList = new List<EnumPickerItem<TEnum>>();
            foreach (var enumValue in enumValues)
            {
                pickerList.Add(new EnumPickerItem<TEnum> { DisplayName = textSource.GetText($"{textSourcePrefix}{enumValue}"), EnumValue = enumValue });
            }

            return new RadioFormField
            {
                Label = "",
                PickerItems = pickerList,
                DefaultValue = pickerList.First(x => x.EnumValue.Equals(defaultValue)),
                PropertyName = propertyName,
                PickerItemType = PickerItemType.Other,
            };
        }

        /// <summary>
        /// Keeps track off enums that require a specific order in the Formfield
        /// </summary>
        private static List<TEnum> GetEnumSortOrder<TEnum>() where TEnum : struct, Enum, IConvertible, IComparable, IFormattable
        {
            // The as-cast succeeds because, once typeof matched, List<Geslacht> and List<TEnum>
            // are the same runtime type; a fresh list is built on every call.
            if (typeof(TEnum) == typeof(Geslacht))
            {
                return GeslachtOrder() as List<TEnum>;
            }

            if (typeof(TEnum) == typeof(SepaMachtigingSoort))
            {
                return SepaMachtigingSoortOrder() as List<TEnum>;
            }

            return null;
        }

        /// <summary>
        /// The correct order for the Geslacht Enum in a picker field
        /// </summary>
        private static List<Geslacht> GeslachtOrder()
        {
            return new List<Geslacht>()
            {
                Geslacht.Man,
                Geslacht.Vrouw,
                Geslacht.Afdeling
            };
        }

        /// <summary>
        /// The correct order for the SepaMachtigingSoort Enum in a picker field
        /// </summary>
        private static List<SepaMachtigingSoort> SepaMachtigingSoortOrder()
        {
            return new List<SepaMachtigingSoort>()
            {
                SepaMachtigingSoort.Eenmalig,
                SepaMachtigingSoort.Doorlopend
            };
        }
    }
}
