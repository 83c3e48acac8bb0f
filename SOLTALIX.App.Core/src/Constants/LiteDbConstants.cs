/*
 * Supplies the LiteDB database file name and a default configuration object.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;

namespace SOLTALIX.App.Core.Constants
{
    public static class LiteDbConstants
    {
        public const string DatabaseName = "SOLTALIX.db";

        /// <summary>
        /// Returns a new config on each access, so callers may modify it freely; the name repeats
        /// the DatabaseName value.
        /// </summary>
        public static LiteDbConfig DefaultConfig =>
            new LiteDbConfig
            {
                DatabaseName = "SOLTALIX.db",
                Mode = "direct"
            };
    }
}
