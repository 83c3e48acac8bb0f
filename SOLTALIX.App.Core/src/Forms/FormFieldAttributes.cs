using System;
using System.Globalization;
using System.Reflection;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.Forms
{
    /// <summary>
    /// Marks a model property that Form&lt;TModel&gt; shows as a field. The label is the text
    /// under LabelKey (or the property name); a GroupHeaderKey puts a sub header with that text
    /// before the field. The field kind follows the property type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FormFieldAttribute : Attribute
    {
        public string LabelKey { get; set; }
        public string GroupHeaderKey { get; set; }

        public virtual IFormField CreateFormField(Type propertyType)
        {
            var type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type == typeof(string))
                return new StringFormField();
            if (type == typeof(DateTime))
                return new DateFormField();
            if (type == typeof(double))
                return new DoubleFormField();
            if (type == typeof(int))
                return new IntFormField();
            if (type == typeof(Period))
                return new PeriodFormField();
            return (IFormField)Activator.CreateInstance(typeof(FormField<>).MakeGenericType(propertyType));
        }

        /// <summary>
        /// A period is copied both ways, since the period field changes its value in place.
        /// </summary>
        public virtual void UpdateForm(IFormField formField, PropertyInfo property, object model)
        {
            formField.TrySetFormValue(CopyIfPeriod(property.GetValue(model)));
        }

        public virtual void UpdateModel(IFormField formField, PropertyInfo property, object model)
        {
            property.SetValue(model, CopyIfPeriod(formField.GetFormValue()));
        }

        private static object CopyIfPeriod(object value) => value is Period period ? period.CopyPeriod() : value;
    }

    public class CurrencyFormFieldAttribute : FormFieldAttribute
    {
        public override IFormField CreateFormField(Type propertyType) => new CurrencyFormField();
    }

    /// <summary>
    /// A picker for an id property; the picked item's text is kept in the property named by
    /// displayNamePropertyName, which also shows the item before the picker list is loaded.
    /// </summary>
    public class PickerFormFieldAttribute : FormFieldAttribute
    {
        public PickerFormFieldAttribute(string displayNamePropertyName)
        {
            DisplayNamePropertyName = displayNamePropertyName;
        }

        public string DisplayNamePropertyName { get; }

        public override IFormField CreateFormField(Type propertyType) => new PickerFormField();

        public override void UpdateForm(IFormField formField, PropertyInfo property, object model)
        {
            if (!(formField is FormField<IPickerItem> picker))
                return;
            var value = property.GetValue(model);
            var id = value is Enum enumValue ? enumValue.ToString("D") : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(id))
            {
                picker.FormValue = null;
                return;
            }

            (picker as PickerFormField)?.SetSelectedById(id);
            if (picker.FormValue?.Id != id)
                picker.FormValue = new PickerItem { Id = id, DisplayName = GetDisplayName(property, model) };
        }

        public override void UpdateModel(IFormField formField, PropertyInfo property, object model)
        {
            if (!(formField is FormField<IPickerItem> picker))
                return;
            var item = picker.FormValue;
            property.SetValue(model, ConvertId(item?.Id, property.PropertyType));
            SetDisplayName(property, model, item?.DisplayName);
        }

        protected string GetDisplayName(PropertyInfo property, object model)
        {
            return property.DeclaringType.GetProperty(DisplayNamePropertyName)?.GetValue(model) as string;
        }

        protected void SetDisplayName(PropertyInfo property, object model, string displayName)
        {
            var displayNameProperty = property.DeclaringType.GetProperty(DisplayNamePropertyName);
            if (displayNameProperty?.CanWrite == true)
                displayNameProperty.SetValue(model, displayName);
        }

        /// <summary>
        /// No id gives null, which reflection stores as 0 in a non-nullable id.
        /// </summary>
        protected static object ConvertId(object id, Type propertyType)
        {
            if (id == null || id as string == string.Empty)
                return null;
            var type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            return type.IsEnum
                ? Enum.Parse(type, id.ToString())
                : Convert.ChangeType(id, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A picker whose items come from a search query.
    /// </summary>
    public class QueryPickerFormFieldAttribute : PickerFormFieldAttribute
    {
        public QueryPickerFormFieldAttribute(string displayNamePropertyName) : base(displayNamePropertyName)
        {
        }

        public override IFormField CreateFormField(Type propertyType) => new QueryablePickerFormField();
    }

    /// <summary>
    /// A cost centre picker for a kostenplaats id.
    /// </summary>
    public class KostenplaatsFormFieldAttribute : PickerFormFieldAttribute
    {
        public KostenplaatsFormFieldAttribute(string displayNamePropertyName) : base(displayNamePropertyName)
        {
        }

        public override IFormField CreateFormField(Type propertyType) => new KostenplaatsPickerFormField();

        public override void UpdateForm(IFormField formField, PropertyInfo property, object model)
        {
            if (!(formField is KostenplaatsPickerFormField picker))
                return;
            var id = (int?)ConvertId(property.GetValue(model), typeof(int?));
            picker.SetSelectedById(id);
            if (picker.FormValue?.Id != id)
                picker.FormValue = id.HasValue ? new Kostenplaats { Id = id.Value, Omschrijving = GetDisplayName(property, model) } : null;
        }

        public override void UpdateModel(IFormField formField, PropertyInfo property, object model)
        {
            if (!(formField is KostenplaatsPickerFormField picker))
                return;
            var kostenplaats = picker.FormValue;
            property.SetValue(model, ConvertId(kostenplaats?.Id, property.PropertyType));
            SetDisplayName(property, model, kostenplaats?.Omschrijving);
        }
    }
}
