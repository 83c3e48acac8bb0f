/*
 * Lists manifest resource names that match a filter and reads an embedded resource as text;
 * assembly defaults to null in both.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IResourceProvider
    {
        IList<string> GetManifestResourceNames(string filter, Assembly assembly = null);

        Task<string> GetTextFromEmbeddedResource(string resourceName, Assembly assembly = null);
    }
}
