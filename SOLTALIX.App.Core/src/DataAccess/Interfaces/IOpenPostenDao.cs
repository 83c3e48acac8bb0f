using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.OpenPosten;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// Debtor and creditor items share one OpenPost collection and are split by OpenPostType.
    /// </summary>
    public interface IOpenPostenDao : IDaoBase<OpenPost>
    {
        /// <summary>
        /// Get all Debiteuren
        /// </summary>
        /// <returns>list of all datapoints under Debiteuren</returns>
        IList<OpenPost> GetDebiteuren();

        /// <summary>
        /// Get all Crediteuren
        /// </summary>
        /// <returns>list of all datapoints under Crediteuren</returns>
        IList<OpenPost> GetCrediteuren();

        /// <summary>
        /// Clears all open posts for a specific type
        /// </summary>
        /// <param name="type">The type to delete from</param>
        void ClearOpenPostenForType(OpenPostType type);

        /// <summary>
        /// Stores the metadata in the database, logic to determine if the metadata is valid needs to happen before calling this method!
        /// </summary>
        /// <param name="type">The OpenPostType (Debiteuren/Crediteuren)</param>
        /// <param name="metadata">The OpenPostenMetadata object</param>
        /// <returns>Was it successful</returns>
        bool StoreMetadata(OpenPostType type, OpenPostenMetadata metadata);

        /// <summary>
        /// Gets the metadata from the database for the specified type, returns null when not found
        /// </summary>
        /// <param name="type">The OpenPostType (Debiteuren/Crediteuren)</param>
        /// <returns>OpenPostenMetadata</returns>
        OpenPostenMetadata GetMetadata(OpenPostType type);
    }
}
