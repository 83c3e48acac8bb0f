/*
 * Holds the five environment configurations that Endpoints.SetEnvironment chooses between. Each
 * entry pairs an EnvironmentType with a base address and a third argument, which is null for Local
 * and Production and a host name string for the other three. The four remote entries are readonly,
 * while Local is a plain static field read at selection time, so reassigning it first changes what
 * SetEnvironment(Local) selects.
 */
using SOLTALIX.App.Core.Constants.Models;

namespace SOLTALIX.App.Core.Constants
{
    public static class EnvironmentConfigurations
    {        
        public static EnvironmentConfiguration Local = new EnvironmentConfiguration(EnvironmentType.Local, "http://192.168.10.24:5003/api",null);

        public static string DefaultUsername = "demouser";
        public static string DefaultPassword = "PASSWORD_PLACEHOLDER";

        public static readonly EnvironmentConfiguration Production = new EnvironmentConfiguration(
            EnvironmentType.Production,
            "https://appapi.ledgerhost.example/api/",
            null
        );

        public static readonly EnvironmentConfiguration Acceptance = new EnvironmentConfiguration(
            EnvironmentType.Acceptance,
            "https://203.0.113.10/api/",
            "accept-appapi.ledgerhost.example"
        );

        public static readonly EnvironmentConfiguration Test = new EnvironmentConfiguration(
            EnvironmentType.Test,
            "https://203.0.113.10/api/",
            "test-appapi.ledgerhost.example"
        );

        public static readonly EnvironmentConfiguration Dev = new EnvironmentConfiguration(
            EnvironmentType.Development,
            "https://203.0.113.10/api/",
            "dev-appapi.ledgerhost.example"
        );

    }
}
