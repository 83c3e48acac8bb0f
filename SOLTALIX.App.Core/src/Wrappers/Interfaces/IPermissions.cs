using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IPermissions
    {
        /// <summary>
        /// Checks the camera permission and requests it when needed.
        /// </summary>
        Task<PermissionStatus> CheckAndRequestCameraPermission();

        /// For iOS a permission is needed.
        /// For Android this is not needed, hence the result will always be granted.
        Task<PermissionStatus> CheckAndRequestGalleryPermission();
    }
}
