using System.Collections;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// What the converters count as no value.
    /// </summary>
    internal static class ConverterValues
    {
        /// <summary>
        /// Null or an empty string.
        /// </summary>
        public static bool IsNullOrEmptyText(object value) => value == null || value as string == string.Empty;

        /// <summary>
        /// Null, an empty string, or a collection without items.
        /// </summary>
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
