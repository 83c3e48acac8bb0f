/*
 * Declares an asynchronous contract for files and directories; each member returns a Task and
 * takes either an integer id or a request DTO.
 */
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IBestandenClient
    {
        /// <summary>
        /// The id is an optional nullable int that defaults to null, so callers may leave it out.
        /// </summary>
        Task<DirectoryDto> GetDirectory(int? id = null);
        Task<ByteArrayResultDto> GetFileData(int fileId);
        Task<UploadFileResponse> UploadFile(UploadFileRequest uploadRequest);
        Task<BaseDto> ScanFile(int fileId);
        Task<FileDto> GetFile(int fileId);
        Task<BijlagenDto> GetMutatieBijlagen(int mutatieNummer);
        Task<FileDto> UpdateFile(UpdateFileDto fileDto);
        Task<DirectoryDto> CreateDirectory(CreateUpdateDirectoryDto dto);
        Task<DirectoryDto> UpdateDirectory(CreateUpdateDirectoryDto dto);
        Task<FileDto> DeleteFile(int fileId);
        Task<FileDto> DeleteDirectory(int directoryId);
    }
}
