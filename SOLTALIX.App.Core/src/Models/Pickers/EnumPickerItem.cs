/*
 * A picker entry tied to an enum value: setting EnumValue also sets the inherited Id to the
 * value's number as a string, so an underlying value of 2 gives "2".
 */
using System;

namespace SOLTALIX.App.Core.Models.Pickers
{
    public class EnumPickerItem<TEnum> : PickerItem where TEnum : struct, Enum, IConvertible, IComparable, IFormattable
    {
        private TEnum _enumValue;
        public TEnum EnumValue
        {
            get => _enumValue;
            set
            {
                _enumValue = value;
                // Only this setter keeps Id and the enum in step. Assigning Id directly leaves
                // EnumValue as it was.
                Id = _enumValue.ToString("D");
            }
        }
    }



}
