/*
 * Manages server-side files and directories: listing, metadata and byte downloads, upload, update,
 * delete, mutatie attachments and scanning. Most methods build an endpoint path from an id and
 * delegate to the ClientBase Get, Post, Put, Delete or GetFile helpers. ScanFile instead creates
 * its own HttpClient through the base and reads the raw response itself.
 */
using System.Net.Http;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using DirectoryDto = SOLTALIX.App.Dto.DirectoryDto;

namespace SOLTALIX.App.Core.Clients
{
    public class BestandenClient : ClientBase, IBestandenClient
    {
        public BestandenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<DirectoryDto> GetDirectory(int? id = null)
        {
            // A null id requests the bare endpoint for the root listing, while id 7 gives
            // "{Rest}/7".
            return Get<DirectoryDto>(id.HasValue ? $"{Endpoints.Bestanden.Rest}/{id}" : Endpoints.Bestanden.Rest);
        }

        public Task<FileDto> GetFile(int fileId)
        {
            return Get<FileDto>($"{Endpoints.Bestanden.Bestand}/{fileId}");
        }

        public Task<ByteArrayResultDto> GetFileData(int fileId)
        {
            // This calls the base GetFile(string) overload, not GetFile(int) above, so the
            // download comes back as a byte array result.
            return GetFile($"{Endpoints.Bestanden.Download}/{fileId}");
        }

        public Task<UploadFileResponse> UploadFile(UploadFileRequest uploadRequest)
        {
            return Post<UploadFileRequest, UploadFileResponse>(uploadRequest, Endpoints.Bestanden.Upload, excludeStatisticsPollRequest: false);
        }

        public Task<FileDto> DeleteFile(int fileId)
        {
            return Delete<FileDto>($"{Endpoints.Bestanden.Bestand}/{fileId}");
        }
        
        public Task<FileDto> DeleteDirectory(int directoryId)
        {
            // Directories are deleted on the Rest endpoint and files on the Bestand endpoint, and
            // both calls return a FileDto.
            return Delete<FileDto>($"{Endpoints.Bestanden.Rest}/{directoryId}");
        }

        public Task<BijlagenDto> GetMutatieBijlagen(int mutatieNummer)
        {
            return Get<BijlagenDto>(string.Format(Endpoints.Bestanden.Bijlagen, mutatieNummer));
        }

        public async Task<BaseDto> ScanFile(int fileId)
        {
            var endpoint = $"{Endpoints.Bestanden.Scan}/{fileId}";
            try
            {
                // The client is disposed when the using block ends, so each scan gets a new one.
                using (var client = await CreateHttpClient())
                {
                    var response = await client.PostAsync(endpoint, null);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();

                        // A success body is parsed as a boolean without regard to case, so "true"
                        // gives Success true and "False" gives false.
                        if (bool.TryParse(content, out var success))
                        {
                            return new BaseDto()
                            {
                                Success = success
                            };
                        }
                        
                        // Any other success body, such as an empty one, gives Success false with
                        // no Error set.
                        return new BaseDto()
                        {
                            Success = false
                        };
                    }

                    // On a failure status the body is read as an EbErrorJsonModel and returned in
                    // the DTO.
                    var err = await response.ConvertFromJsonResponse<EbErrorJsonModel>();
                    return new BaseDto()
                    {
                        Success = false,
                        Error = err
                    };
                }
            }
            catch (System.Exception e)
            {
                // HandleException returns the exception to throw and receives the endpoint
                // together with the caught exception.
                throw HandleException(endpoint, e);
            }
        }

        public Task<FileDto> UpdateFile(UpdateFileDto fileDto)
        {
            return Put<UpdateFileDto, FileDto>(fileDto, Endpoints.Bestanden.Rest);
        }

        public Task<DirectoryDto> CreateDirectory(CreateUpdateDirectoryDto dto)
        {
            return Post<CreateUpdateDirectoryDto, DirectoryDto>(dto, Endpoints.Bestanden.Directory, excludeStatisticsPollRequest: false);
        }

        public Task<DirectoryDto> UpdateDirectory(CreateUpdateDirectoryDto dto)
        {
            // Creating and updating a directory share one endpoint, and only POST versus PUT tells
            // them apart.
            return Put<CreateUpdateDirectoryDto, DirectoryDto>(dto, Endpoints.Bestanden.Directory);
        }
    }
}
