/*
 * Exposes network state using Xamarin.Essentials types: a change event, the current NetworkAccess,
 * connection profiles and an InternetAccess flag.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IConnectivity
    {
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        NetworkAccess NetworkAccess { get; }

        IEnumerable<ConnectionProfile> ConnectionProfiles { get; }

        bool InternetAccess { get; }
    }
}
