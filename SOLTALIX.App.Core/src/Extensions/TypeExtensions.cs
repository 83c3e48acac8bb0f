using System;
using System.Linq;

namespace SOLTALIX.App.Core.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The type name as written in C#, generic arguments included: List&lt;Factuur&gt; rather
        /// than List`1.
        /// </summary>
        public static string FriendlyName(this Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }

            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return $"{name}<{string.Join(", ", type.GetGenericArguments().Select(FriendlyName))}>";
        }
    }
}
