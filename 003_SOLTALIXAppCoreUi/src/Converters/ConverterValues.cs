using System.Collections;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// What the converters count as no value: null, an empty string, or a collection without
    /// items.
    /// </summary>
    internal static class ConverterValues
    {
        public static bool IsNullOrEmpty(object value)
        {
            switch (value)
            {
                case null:
                    return true;
                case string text:
                    return text.Length == 0;
                case ICollection collection:
                    return collection.Count == 0;
                case IEnumerable enumerable:
                    return !enumerable.GetEnumerator().MoveNext();
                default:
                    return false;
            }
        }
    }
}
