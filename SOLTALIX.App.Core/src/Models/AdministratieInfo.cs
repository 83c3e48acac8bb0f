/*
 * Describes how an administration is set up, keyed by Id in LiteDB: accountant, kind, account
 * groups, broken fiscal year, VAT liability, bookkeeping module and chart of accounts.
 */
using SOLTALIX.App.Core.Models.Enums;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class AdministratieInfo
    {
        [BsonId]
        public int Id { get; set; }
        public bool HasAccountant { get; set; }
        public string Naam { get; set; }
        public AdministratieSoort Soort { get; set; }
        public bool HasRekeningGroepen { get; set; }
        public GebrokenBoekjaar GebrokenBoekjaar { get; set; }
        public bool IsBtwPlichtig { get; set; }
        public bool HasBoekhoudModule { get; set; }
        public bool HasRekeningschema { get; set; }
        /// <summary>
        /// This is a plain int, so an unset inbox id reads as 0.
        /// </summary>
        public int MenHInboxId { get; set; }
    }
}
