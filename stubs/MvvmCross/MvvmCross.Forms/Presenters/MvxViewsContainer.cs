// Stands in for MvvmCross.Forms: finds the page of a view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Forms.Views;
using MvvmCross.IoC;
using MvvmCross.Logging;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    /// <summary>
    /// A page belongs to the view model that is the type argument of its MvxContentPage&lt;T&gt; or
    /// MvxTabbedPage&lt;T&gt; base; names play no part.
    /// </summary>
    public class MvxViewsContainer
    {
        private readonly Dictionary<Type, Type> _viewTypes = new Dictionary<Type, Type>();

        public MvxViewsContainer(params Assembly[] assemblies)
        {
            foreach (var pageType in assemblies.Distinct().SelectMany(a => a.CreatableTypes()).Where(t => typeof(Page).IsAssignableFrom(t)))
            {
                var viewModelType = ViewModelTypeOf(pageType);
                if (viewModelType == null)
                    continue;

                if (_viewTypes.TryGetValue(viewModelType, out var otherPageType))
                    MvxLog.Warn($"{viewModelType.Name} has two pages, {otherPageType.Name} and {pageType.Name}; the first is used");
                else
                    _viewTypes[viewModelType] = pageType;
            }
        }

        /// <summary>
        /// Null when no page has this view model.
        /// </summary>
        public Type GetViewType(Type viewModelType)
        {
            return viewModelType != null && _viewTypes.TryGetValue(viewModelType, out var viewType) ? viewType : null;
        }

        private static Type ViewModelTypeOf(Type pageType)
        {
            for (var type = pageType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(MvxContentPage<>) || type.GetGenericTypeDefinition() == typeof(MvxTabbedPage<>)))
                    return type.GetGenericArguments()[0];
            }

            return null;
        }
    }
}
