/*
 * Forwards each ILauncher member straight to Xamarin.Essentials: sharing goes to
 * Share.RequestAsync, and every open or check call goes to the matching Launcher overload. Members
 * are implemented explicitly, so they are reachable only through an ILauncher reference. The using
 * alias keeps the app's interface apart from the Xamarin.Essentials type of the same name.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ILauncher = SOLTALIX.App.Core.Wrappers.Interfaces.ILauncher;

namespace SOLTALIX.App.Core.Wrappers
{
	public class LauncherWrapper : ILauncher
	{
		Task ILauncher.ShareFileAsync(ShareFileRequest request)
		{
			return Share.RequestAsync(request);
		}

		Task<bool> ILauncher.CanOpenAsync(string uri)
		{
			return Xamarin.Essentials.Launcher.CanOpenAsync(uri);
		}

		Task<bool> ILauncher.CanOpenAsync(Uri uri)
		{
			return Xamarin.Essentials.Launcher.CanOpenAsync(uri);
		}

		Task ILauncher.OpenAsync(string uri)
		{
			return Xamarin.Essentials.Launcher.OpenAsync(uri);
		}

		Task ILauncher.OpenAsync(Uri uri)
		{
			return Xamarin.Essentials.Launcher.OpenAsync(uri);
		}

		Task ILauncher.OpenAsync(OpenFileRequest request)
		{
			return Xamarin.Essentials.Launcher.OpenAsync(request);
		}

		Task<bool> ILauncher.TryOpenAsync(string uri)
		{
			return Xamarin.Essentials.Launcher.TryOpenAsync(uri);
		}

		Task<bool> ILauncher.TryOpenAsync(Uri uri)
		{
			return Xamarin.Essentials.Launcher.TryOpenAsync(uri);
		}
	}
}
