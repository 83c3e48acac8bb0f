/*
 * Describes one archived file's metadata, not its bytes. Name, date and size are nullable and left
 * out when null. Scan status and directory id are value types, so they are always sent. An unset
 * scan status goes out as the enum's zero value, and an unset directory as 0.
 */
using System;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A file in the digital archive (its details, not its contents).
    /// </summary>
    public class FileDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("naam", NullValueHandling = NullValueHandling.Ignore)]
        public string Naam { get; set; }

        [JsonProperty("datum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Datum { get; set; }

        /// <summary>
        /// The size is a nullable int, so an unknown size is omitted rather than sent as 0.
        /// </summary>
        [JsonProperty("size", NullValueHandling = NullValueHandling.Ignore)]
        public int? Size { get; set; }

        [JsonProperty("scanStatus")]
        public ScanStatus ScanStatus { get; set; }

        [JsonProperty("directoryId")]
        public int DirectoryId { get; set; }
    }
}
