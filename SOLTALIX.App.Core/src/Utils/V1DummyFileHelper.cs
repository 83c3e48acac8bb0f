/*
 * Creates a test V1 scan entry. It copies an embedded image resource into the cache directory
 * under a new GUID name and adds a V1File record for it to the JSON list stored under the "Scans"
 * preference. It then shows a snackbar and asks the files presentation to update V1 availability.
 * In the acceptance environment it does nothing. Any failure is logged and shown as an alert
 * instead of being thrown.
 */
using System.IO;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using File = System.IO.File;

namespace SOLTALIX.App.Core.Utils
{
    public class V1DummyFileHelper
    {
        private readonly IPreferences _preferences;
        private readonly IFileSystem _fileSystem;

        public V1DummyFileHelper(IPreferences preferences, IFileSystem fileSystem) {
            _preferences = preferences;
            _fileSystem = fileSystem;
        }

        public async Task CreateDummyFiles()
        {
            try
            {
                if (Endpoints.CurrentEnvironment.Environment == EnvironmentType.Acceptance)
                {
                    // in in acceptance heeft te veel bestanden van vooraf aan een account
                    return;
                }
                var assembly = Assembly.GetExecutingAssembly();
                // Uses the first manifest resource whose name contains "dummy_image". If there is
                // none, the stream lookup fails and the catch block reports it.
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.Contains("dummy_image"));

                var filePath = Path.Combine(_fileSystem.CacheDirectory, $"{Guid.NewGuid()}.png");

                // Both streams are closed before the record is saved, so the image file is
                // complete when it is listed.
                using (var stream = File.OpenWrite(filePath))
                using (var resourceStream = assembly.GetManifestResourceStream(resourceName))
                {
                    await resourceStream.CopyToAsync(stream);
                }

                var file = new V1File
                {
                    CreatedOn = DateTime.Now.AddDays(-(new Random().Next(50))),
                    FileName = filePath,
                    Remark = $"Test foto {new Random().Next(1231421)}"
                };

                // Read, append, write back: the whole list is loaded, the new entry is added, and
                // the full list is stored again.
                var currentDummyV1Files = ExistingFiles();
                currentDummyV1Files.Add(file);

                var scannedFilesJson = JsonConvert.SerializeObject(currentDummyV1Files);

                // Must be the same key that ExistingFiles reads.
                _preferences.Set("Scans", scannedFilesJson); // be aware, hier hardcoded

                Mvx.IoCProvider.Resolve<ISnackbar>().ShowSnackbar("V1 test bestand aangemaakt", SnackbarDuration.Long);
                // Lets the presentation check again whether V1 files are available now that the
                // list has changed.
                Mvx.IoCProvider.Resolve<IBestandenPresentation>().UpdateV1FileAvailability();
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<ILogProvider>().Error("V1 test bestand maken mislukt", exception);
                // The error is logged before the user is alerted.
                await Mvx.IoCProvider.Resolve<Acr.UserDialogs.IUserDialogs>().AlertAsync("V1 test bestand maken mislukt");
            }
        }

        private IList<V1File> ExistingFiles()
        {
            // Defaults to an empty JSON array when nothing is stored yet, so the first call starts
            // a new list.
            var scannedFilesJson = _preferences.Get("Scans", "[]");
            return JsonConvert.DeserializeObject<List<V1File>>(scannedFilesJson);
        }
    }
}
