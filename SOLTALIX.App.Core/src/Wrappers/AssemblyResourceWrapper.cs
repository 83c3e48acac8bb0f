/*
 * Lists and reads embedded resources of an assembly, defaulting to the assembly this class is
 * compiled into. Reading returns the whole resource as UTF-8 text, or null when the resource is
 * missing or reading fails.
 */
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers
{
    public class AssemblyResourceWrapper : IResourceProvider
    {
        public IList<string> GetManifestResourceNames(string filter, Assembly assembly = null)
        {
            // With no assembly given, GetExecutingAssembly yields the one that contains this
            // wrapper, not the caller's.
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }

            if (!string.IsNullOrWhiteSpace(filter))
            {
                // The filter is a case-sensitive substring match: "json" matches
                // "X.Resources.text.json" but not "X.JSON". An empty or whitespace filter returns
                // every name.
                return assembly.GetManifestResourceNames().Where(x => x.Contains(filter)).ToList();
            }
            else
            {
                return assembly.GetManifestResourceNames().ToList();
            }
        }

        public async Task<string> GetTextFromEmbeddedResource(string resourceName, Assembly assembly = null)
        {
            try
            {
                if (assembly == null)
                {
                    assembly = Assembly.GetExecutingAssembly();
                }

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                {
                    // An unknown resource name gives a null stream, which is returned as null
                    // without logging.
                    if (stream == null)
                        return null;

                    using (var textReader = new StreamReader(stream, Encoding.UTF8))
                    {
                        return await textReader.ReadToEndAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is logged and turned into null, so callers see the same result as
                // for a missing resource.
                Mvx.IoCProvider.Resolve<ILogService>().Error(this, "Failed reading text from resource", exception, nameof(GetTextFromEmbeddedResource));
                return null;
            }
        }
        
    }
}
