// Stands in for MvvmCross: texts looked up by namespace, type and key.
namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        /// <summary>
        /// Returns the key itself when there is no such text.
        /// </summary>
        string GetText(string namespaceKey, string typeKey, string name);

        bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name);
    }
}
