using SOLTALIX.App.Core.Models.Enums;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// The user's rights on one part of the app; the key is stored as its int value
    /// (PermissionKeyValue) and read back through PermissionKey.
    /// </summary>
    public class Permission
    {
        public int PermissionKeyValue { get; set; }

        [BsonIgnore]
        public PermissionKey PermissionKey
        {
            get => (PermissionKey)PermissionKeyValue;
            set => PermissionKeyValue = (int)value;
        }

        public bool View { get; set; }
        public bool Create { get; set; }
        public bool Update { get; set; }
        public bool Delete { get; set; }
    }
}
