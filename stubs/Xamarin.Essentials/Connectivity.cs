// Stands in for Xamarin.Essentials: Connectivity, read from this machine's network interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static readonly object Gate = new object();
        private static EventHandler<ConnectivityChangedEventArgs> _connectivityChanged;
        private static NetworkAccess _lastAccess;
        private static ConnectionProfile[] _lastProfiles;

        /// <summary>
        /// Internet when an interface that is up (other than loopback) has a gateway, Local when
        /// such interfaces are up but none has one, None otherwise.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            // This stub never gives Unknown or ConstrainedInternet, which Xamarin.Essentials
            // reports when the state can't be told or access is limited. Internet here means only
            // that a gateway is set, not that the internet answers.
            get
            {
                var interfaces = UpInterfaces();
                if (interfaces.Count == 0)
                {
                    return NetworkAccess.None;
                }

                return interfaces.Any(i => i.GetIPProperties().GatewayAddresses.Count > 0)
                    ? NetworkAccess.Internet
                    : NetworkAccess.Local;
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles
            => UpInterfaces().Select(i => ToProfile(i.NetworkInterfaceType)).Distinct().ToArray();

        /// <summary>
        /// Raised when the network access or the set of connection profiles changes.
        /// </summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (Gate)
                {
                    if (_connectivityChanged == null)
                    {
                        _lastAccess = NetworkAccess;
                        _lastProfiles = ConnectionProfiles.ToArray();
                        NetworkChange.NetworkAddressChanged += OnNetworkChanged;
                        NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
                    }

                    _connectivityChanged += value;
                }
            }
            remove
            {
                lock (Gate)
                {
                    _connectivityChanged -= value;
                    if (_connectivityChanged == null)
                    {
                        NetworkChange.NetworkAddressChanged -= OnNetworkChanged;
                        NetworkChange.NetworkAvailabilityChanged -= OnNetworkChanged;
                    }
                }
            }
        }

        private static void OnNetworkChanged(object sender, EventArgs e)
        {
            EventHandler<ConnectivityChangedEventArgs> handler;
            ConnectivityChangedEventArgs args;
            lock (Gate)
            {
                var access = NetworkAccess;
                var profiles = ConnectionProfiles.ToArray();
                if (access == _lastAccess && profiles.SequenceEqual(_lastProfiles))
                {
                    return;
                }

                _lastAccess = access;
                _lastProfiles = profiles;
                handler = _connectivityChanged;
                args = new ConnectivityChangedEventArgs(access, profiles);
            }

            handler?.Invoke(null, args);
        }

        private static List<NetworkInterface> UpInterfaces()
            => NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.OperationalStatus == OperationalStatus.Up &&
                            i.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                            i.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                .ToList();

        /// <summary>
        /// Bluetooth is never returned here, though Xamarin.Essentials reports it for a Bluetooth
        /// link.
        /// </summary>
        private static ConnectionProfile ToProfile(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.GigabitEthernet:
                    return ConnectionProfile.Ethernet;
                case NetworkInterfaceType.Wireless80211:
                    return ConnectionProfile.WiFi;
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                case NetworkInterfaceType.Ppp:
                    return ConnectionProfile.Cellular;
                default:
                    return ConnectionProfile.Unknown;
            }
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }
}
