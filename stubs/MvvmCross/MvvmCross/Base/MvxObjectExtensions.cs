// Stands in for MvvmCross: small object helpers.
using System;

namespace MvvmCross.Base
{
    public static class MvxObjectExtensions
    {
        public static void DisposeIfDisposable(this object thing)
        {
            (thing as IDisposable)?.Dispose();
        }
    }
}
