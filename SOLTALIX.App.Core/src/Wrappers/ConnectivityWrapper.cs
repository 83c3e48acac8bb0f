/*
 * Passes network state and change notifications from Xamarin.Essentials Connectivity through
 * IConnectivity, reading the static API on each access.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
    public class ConnectivityWrapper : IConnectivity
    {
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;

        public IEnumerable<ConnectionProfile> ConnectionProfiles => Connectivity.ConnectionProfiles;

        /// <summary>
        /// True only for full internet access; constrained or local access counts as false.
        /// </summary>
        public bool InternetAccess => NetworkAccess == NetworkAccess.Internet;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            // Handlers attach to the static Essentials event, so a subscriber stays referenced
            // until it unsubscribes, even after this wrapper is gone.
            add => Connectivity.ConnectivityChanged += value;
            remove => Connectivity.ConnectivityChanged -= value;
        }
    }
}
