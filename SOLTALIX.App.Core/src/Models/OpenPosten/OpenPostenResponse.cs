/*
 * Models for open items (invoices or bills still to be settled): a page of items with totals
 * metadata, plus the reminder and remark records attached to an item. OpenPostenMetadata is keyed
 * in LiteDB by its type id.
 */
using System;
using System.Collections.Generic;
using LiteDB;

namespace SOLTALIX.App.Core.Models.OpenPosten
{
    public class OpenPostAanmaning
    {
        public int Id { get; set; }
        public DateTime? Datum { get; set; }
        public string Omschrijving { get; set; }
        public string Per { get; set; }

        [BsonIgnore]
        public string FormattedPerString
        {
            get
            {
                // Only an exact "P" gives "per post". Any other value, including null or a
                // lowercase "p", gives "per email".
                if (Per == "P")
                {
                    return "per post";
                }
                return "per email";
            }
        }
    }

    public class OpenPostenMetadata
    {
        [BsonId] public int OpenPostMetaDataTypeId { get; set; }

        public double? TotalBedrag { get; set; }

        public double? TotalOpenstaandBedrag { get; set; }

        [BsonIgnore]
        public Enums.OpenPostType OpenPostType
        {
            // The stored id is the enum's value plus one, so an OpenPostType with underlying value
            // 2 is stored as id 3. The getter subtracts one again.
            get => (Enums.OpenPostType) OpenPostMetaDataTypeId - 1;
            set => OpenPostMetaDataTypeId = ((int) value) + 1;
        }
    }

    public class OpenPostenResponse
    {
        public IList<OpenPost> Items { get; set; }

        public OpenPostenMetadata Metadata { get; set; }
    }

    public class OpenPostOpmerking
    {
        public int Id { get; set; }
        public DateTime? Datum { get; set; }

        public string Opmerking { get; set; }
    }
}
