// Stands in for MvvmCross: namespaces the app imports without using any of their members.
// Each placeholder only makes its namespace exist.

namespace MvvmCross.Binding
{
    internal static class NamespacePlaceholder { }
}

namespace MvvmCross.Binding.Localization
{
    internal static class NamespacePlaceholder { }
}

namespace MvvmCross.Core
{
    internal static class NamespacePlaceholder { }
}

namespace MvvmCross.UI
{
    internal static class NamespacePlaceholder { }
}

namespace MvvmCross.WeakSubscription
{
    internal static class NamespacePlaceholder { }
}

namespace MvvmCross.Plugin.Messenger
{
    internal static class NamespacePlaceholder { }
}
