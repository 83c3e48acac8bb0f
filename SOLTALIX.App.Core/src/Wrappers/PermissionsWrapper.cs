/*
 * Checks and, where needed, requests camera or gallery access through Xamarin.Essentials
 * permissions, splitting behaviour by platform. On iOS a single permission decides the result.
 * Elsewhere the camera or photos permission and storage-write permission must both be granted.
 * Every permission still not granted is reported to the user: iOS offers a dialog that can open
 * the app settings, while other platforms show a snackbar.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace SOLTALIX.App.Core.Wrappers
{
	public class PermissionsWrapper : IPermissions
	{
		private readonly IDeviceInfo _deviceInfo;
		private readonly IUserDialogs _userDialogs;
		private readonly IAppInfo _appInfo;
		private readonly ISnackbar _snackbarWrapper;

		public PermissionsWrapper(ISnackbar snackbarWrapper, IDeviceInfo deviceInfo, IUserDialogs userDialogs, IAppInfo appInfo)
		{
			_deviceInfo = deviceInfo;
			_userDialogs = userDialogs;
			_appInfo = appInfo;
			_snackbarWrapper = snackbarWrapper;
		}

		public async Task<PermissionStatus> CheckAndRequestCameraPermission()
		{
			if (_deviceInfo.IsiOS)
			{
				return await CheckAndRequestPermission<Camera>("Camera");
			}

			// Both permissions are requested in turn even when the first is refused, so the user
			// can see two prompts and two messages. Any mix other than both Granted collapses to
			// Denied.
			var photoPermission = await CheckAndRequestPermission<Camera>("Camera");
			var storageWritePermission = await CheckAndRequestPermission<StorageWrite>("Bestanden");
			if (photoPermission == PermissionStatus.Granted &&
				storageWritePermission == PermissionStatus.Granted)
			{
				return PermissionStatus.Granted;
			}

			return PermissionStatus.Denied;
		}

		public async Task<PermissionStatus> CheckAndRequestGalleryPermission()
		{
			if (_deviceInfo.IsiOS)
			{
				// From iOS 14 the gallery returns Granted without any check or prompt.
				if (_deviceInfo.OsVersion.Major >= 14)
				{
					return PermissionStatus.Granted;
				}
				else
				{
					return await CheckAndRequestPermission<Photos>("Foto's");
				}
			}

			var photoPermission = await CheckAndRequestPermission<Photos>("Foto's");
			var storageWritePermission = await CheckAndRequestPermission<StorageWrite>("Bestanden");
			if (photoPermission == PermissionStatus.Granted &&
				storageWritePermission == PermissionStatus.Granted)
			{
				return PermissionStatus.Granted;
			}

			return PermissionStatus.Denied;
		}

		/// <summary>
		/// Checks first and requests only when not yet granted. The name serves as the dialog title
		/// and, lowercased, in the message, so "Foto's" reads as "foto's".
		/// </summary>
		private async Task<PermissionStatus> CheckAndRequestPermission<TPermission>(string permissionName) where TPermission : BasePermission, new()
		{
			var status = await CheckStatusAsync<TPermission>();
			if (status != PermissionStatus.Granted)
			{
				status = await RequestAsync<TPermission>();
			}

			var confirmSettingsMessage = $"U heeft geen toestemming gegeven voor {permissionName.ToLower()}.";
			// The settings page opens only if the user confirms, and the returned status is still
			// the one from the check or request above.
			if (_deviceInfo.IsiOS && status != PermissionStatus.Granted)
			{
				var openSettings = await _userDialogs.ConfirmAsync($"{confirmSettingsMessage} Je kunt dit aanzetten in de instellingen", permissionName, "Instellingen", "Annuleer");
				if (openSettings)
				{
					_appInfo.ShowSettingsUI();
				}
			}
			else if (status != PermissionStatus.Granted)
			{
				_snackbarWrapper.ShowSnackbar(confirmSettingsMessage, SnackbarDuration.Long, null, null);
			}

			return status;
		}
	}
}
