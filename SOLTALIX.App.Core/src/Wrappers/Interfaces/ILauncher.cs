/*
 * Declares opening of URIs and files and sharing of files, with string and Uri overloads for each
 * URI call; CanOpenAsync and TryOpenAsync return bools.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface ILauncher
    {
        Task<bool> CanOpenAsync(string uri);

        Task<bool> CanOpenAsync(Uri uri);

        Task OpenAsync(string uri);

        Task OpenAsync(Uri uri);

        Task OpenAsync(OpenFileRequest request);

        Task ShareFileAsync(ShareFileRequest request);

        Task<bool> TryOpenAsync(string uri);

        Task<bool> TryOpenAsync(Uri uri);
    }
}
