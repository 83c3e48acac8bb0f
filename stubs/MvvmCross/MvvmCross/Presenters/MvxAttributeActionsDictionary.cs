// Stands in for MvvmCross: the table from presentation attribute type to its show and close actions.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public class MvxPresentationAttributeAction
    {
        public Func<Type, MvxBasePresentationAttribute, MvxViewModelRequest, Task<bool>> ShowAction { get; set; }

        public Func<IMvxViewModel, MvxBasePresentationAttribute, Task<bool>> CloseAction { get; set; }
    }

    public class MvxAttributeActionsDictionary : Dictionary<Type, MvxPresentationAttributeAction>
    {
        /// <summary>
        /// Registering an attribute type again replaces its actions.
        /// </summary>
        public void Register<TAttribute>(Func<Type, TAttribute, MvxViewModelRequest, Task<bool>> showAction,
            Func<IMvxViewModel, TAttribute, Task<bool>> closeAction) where TAttribute : MvxBasePresentationAttribute
        {
            this[typeof(TAttribute)] = new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => showAction(view, (TAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => closeAction(viewModel, (TAttribute)attribute)
            };
        }

        /// <summary>
        /// The actions of the attribute's own type, or else of its nearest registered base type.
        /// </summary>
        public MvxPresentationAttributeAction Find(Type attributeType)
        {
            for (var type = attributeType; type != null; type = type.BaseType)
            {
                if (TryGetValue(type, out var action))
                    return action;
            }

            throw new KeyNotFoundException($"No presentation action is registered for {attributeType.Name}");
        }
    }
}
