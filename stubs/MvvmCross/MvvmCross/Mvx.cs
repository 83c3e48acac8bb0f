// Stands in for MvvmCross: the static entry point to the IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// The container every Resolve goes through. A setup replaces it with a fresh one.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCContainer();
    }
}
