// Stands in for Microsoft.AppCenter: Start records the secret and the services it starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Only records the secret and the service types; unlike App Center, Start starts no service
    /// and sends nothing.
    /// </summary>
    public static class AppCenter
    {
        private static readonly List<Type> _startedServices = new List<Type>();

        public static string AppSecret { get; private set; }

        public static IReadOnlyList<Type> StartedServices
        {
            get
            {
                lock (_startedServices)
                {
                    return _startedServices.ToList();
                }
            }
        }

        public static void Start(string appSecret, params Type[] services)
        {
            lock (_startedServices)
            {
                AppSecret = appSecret;
                _startedServices.AddRange(services.Except(_startedServices).ToList());
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (_startedServices)
            {
                return _startedServices.Contains(service);
            }
        }
    }
}
