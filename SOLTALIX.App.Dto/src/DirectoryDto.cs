/*
 * Describes one directory node of the digital archive. Its child directories use the same type, so
 * a response can nest a whole tree. Properties marked to ignore null values are left out of the
 * JSON when null and are not overwritten by a JSON null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A directory of the digital archive with its direct child directories and files.
    /// </summary>
    public class DirectoryDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("naam", NullValueHandling = NullValueHandling.Ignore)]
        public string Naam { get; set; }

        /// <summary>
        /// Nullable, so a directory without a parent carries no id here.
        /// </summary>
        [JsonProperty("parentDirectoryId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ParentDirectoryId { get; set; }

        [JsonProperty("isMailEnHerkenInbox")]
        public bool IsMailEnHerkenInbox { get; set; }

        [JsonProperty("datum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Datum { get; set; }

        /// <summary>
        /// A plain count field that is serialized separately from the Directories and Files lists.
        /// </summary>
        [JsonProperty("childCount")]
        public int ChildCount { get; set; }

        [JsonProperty("directories", NullValueHandling = NullValueHandling.Ignore)]
        public IList<DirectoryDto> Directories { get; set; } = new List<DirectoryDto>();

        [JsonProperty("files", NullValueHandling = NullValueHandling.Ignore)]
        public IList<FileDto> Files { get; set; } = new List<FileDto>();
    }
}
