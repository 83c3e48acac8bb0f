// Stands in for MvvmCross.Forms: a helper the presenter code uses to set up a new page inline.
using System;

namespace MvvmCross.Forms.Presenters
{
    public static class MvxPresenterExtensions
    {
        /// <summary>
        /// Runs the action on the object and returns the same object.
        /// </summary>
        public static T Build<T>(this T thing, Action<T> action)
        {
            action(thing);
            return thing;
        }
    }
}
