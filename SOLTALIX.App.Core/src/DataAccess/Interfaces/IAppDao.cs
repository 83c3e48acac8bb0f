namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IAppDao
    {
        // ClearCachedData functions should NOT include the instelling IF the data is the same model.
        void ClearCachedData();

        void ClearAllData();
    }
}
