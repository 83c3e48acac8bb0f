/*
 * Holds the database file name and mode; ExtraOptions turns the mode into a connection-string
 * part, so Mode "Shared" gives "Mode=Shared".
 */
namespace SOLTALIX.App.Core.DataAccess.BaseTypes
{
    public class LiteDbConfig
    {
        public string DatabaseName { get; set; }
        public string Mode { get; set; }

        public string ExtraOptions()
        {
            return "Mode=" + Mode;
        }
    }
}
