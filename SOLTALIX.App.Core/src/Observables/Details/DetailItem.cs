/*
 * Holds one labelled value row for a details view; DisplayValue turns the raw value into text, so
 * bound views show each kind of value in a fixed format.
 */
using System;
using System.Runtime.CompilerServices;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Observables.Details
{
    public class DetailItem : ObservableBase
    {
        /// <summary>
        /// PropertyName is not observable, so changing it raises no notification.
        /// </summary>
        public string PropertyName { get; set; }

        private string _label;
        public string Label { get => _label; set => SetProperty(ref _label, value, nameof(Label)); }

        private object _value;

        public object Value
        {
            get => _value;
            set
            {
                SetProperty(ref _value, value, nameof(Value));
                // DisplayValue is computed from Value, so listeners must also be told that it
                // changed.
                RaisePropertyChanged(nameof(DisplayValue));
            }
        }

        public string DisplayValue
        {
            get
            {
                // Enums show their name, DateTime values use dd-MM-yyyy, booleans show Ja or Nee,
                // anything else uses ToString, and a null value gives null.
                switch (Value)
                {
                    case Enum valueAsEnum:
                        return valueAsEnum.ToString("G");
                    case DateTime valueAsDateTime:
                        return valueAsDateTime.ToString("dd-MM-yyyy");
                    case bool valueAsBool:
                        return valueAsBool ? "Ja" : "Nee";
                    default:
                        return Value?.ToString();
                }
            }
        }
    }
}
