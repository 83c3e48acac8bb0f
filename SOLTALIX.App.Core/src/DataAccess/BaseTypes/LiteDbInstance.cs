/*
 * Owns the app's LiteDatabase connection. It opens the connection in the app data directory when
 * constructed and reopens it lazily after Dispose.
 */
using System.IO;
using LiteDB;
using SOLTALIX.App.Core.Wrappers.Interfaces;

namespace SOLTALIX.App.Core.DataAccess.BaseTypes
{
    public class LiteDbInstance : ILiteDbInstance
    {
        private readonly string _databasePath;
        private readonly LiteDbConfig _config;
        private LiteDatabase _liteDatabase;

        public LiteDatabase LiteDatabase
        {
            get
            {
                // Reopens on first access after Dispose has cleared the field.
                if (_liteDatabase == null)
                    InitializeDatabase();

                return _liteDatabase;
            }
        }

        public LiteDbInstance(IFileSystem fileSystem, LiteDbConfig config)
        {
            // A process-wide mapper setting: stored strings keep their leading and trailing spaces
            // in every collection that uses the global mapper.
            BsonMapper.Global.TrimWhitespace = false;
            
            _databasePath = Path.Combine(fileSystem.AppDataDirectory, config.DatabaseName);
            _config = config;

            InitializeDatabase();
        }

        public void InitializeDatabase()
        {
            // Disposes any open connection first, so a repeated call swaps in a new connection
            // instead of leaving two open on the same file.
            _liteDatabase?.Dispose();

            // With Mode "Shared" this reads Filename=<app data>/<name>;Mode=Shared.
            _liteDatabase = new LiteDatabase($"Filename={_databasePath};{_config.ExtraOptions()}");
        }

        public void Dispose()
        {
            _liteDatabase?.Dispose();
            _liteDatabase = null;
        }
    }
}
