using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// How far a paged list has been loaded, stored in LiteDB under Entity (the model type name,
    /// plus a discriminator when one type has several lists).
    /// </summary>
    public class PagingInformation
    {
        [BsonId] public string Entity { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public bool HasMoreRows { get; set; }
    }
}
