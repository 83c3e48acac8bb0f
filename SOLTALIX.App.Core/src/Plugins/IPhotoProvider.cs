using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
	/// <summary>
	/// Gets images from the camera, the gallery or a document scanner.
	/// </summary>
	public interface IPhotoProvider
	{
        /// <summary>
        /// Opens a document scanner
        /// </summary>
        Task<FileResult> ScanDocument();

        /// <summary>
        /// Opens the camera for taking a picture
        /// </summary>
        Task<FileResult> TakePictureAsync();

        /// <summary>
        /// Opens the gallery for selecting a picture
        /// </summary>
        Task<FileResult> PickPhotoAsync();

        /// <summary>
        /// Determines whether taking a photo with the camera is available
        /// </summary>
        bool CanTakePicture();

        /// <summary>
        /// Determines whether the gallery for pick photos is available
        /// </summary>
		bool CanPickPhoto();

        /// <summary>
        /// Resize the original image
        /// 
        /// HEIF Image files produced on Android will not be processed
        /// </summary>
        /// <param name="originalPhotoPath">full path to the original image</param>
        /// <param name="rotation">optional rotation in degrees to add to the image</param>
        /// <returns>fullpath to the resized image</returns>
        Task<FileResult> ResizeImage(string originalPhotoPath, int? rotation = null);

        /// <summary>
        /// Determines whether the file is an image
        /// </summary>
        bool IsImage(string path);
	}
}
