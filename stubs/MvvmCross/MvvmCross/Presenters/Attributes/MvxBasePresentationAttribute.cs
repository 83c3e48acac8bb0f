// Stands in for MvvmCross: the base of every presentation attribute.
using System;

namespace MvvmCross.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }
}
