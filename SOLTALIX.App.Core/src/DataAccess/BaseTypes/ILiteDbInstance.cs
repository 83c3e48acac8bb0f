/*
 * Exposes a LiteDB database handle with an initialization step and disposal.
 */
using System;
using LiteDB;

namespace SOLTALIX.App.Core.DataAccess.BaseTypes
{
    public interface ILiteDbInstance : IDisposable
    {
        LiteDatabase LiteDatabase { get; }

        void InitializeDatabase();
    }
}
