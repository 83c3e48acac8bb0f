/*
 * Bundles the reminders and remarks of one open item. Both lists start out as empty lists. When
 * the JSON lacks a key or holds null, the empty list stays in place instead of becoming null, so
 * callers can enumerate without a null check. Each reminder keeps a nullable date, a description
 * and a "per" code for how it was sent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The reminders and remarks of one open item.
    /// </summary>
    public class OpenPostDetailsDto : BaseDto
    {
        /// <summary>
        /// Json.NET by default adds deserialized items to this existing list instead of replacing
        /// it. A DTO that is reused and read twice will therefore accumulate entries.
        /// </summary>
        [JsonProperty("aanmaningen", NullValueHandling = NullValueHandling.Ignore)]
        public IList<OpenPostAanmaningDto> Aanmaningen { get; set; } = new List<OpenPostAanmaningDto>();

        [JsonProperty("opmerkingen", NullValueHandling = NullValueHandling.Ignore)]
        public IList<OpenPostOpmerkingDto> Opmerkingen { get; set; } = new List<OpenPostOpmerkingDto>();
    }

    /// <summary>
    /// One reminder. Its integer id is always sent, while date and description are omitted when
    /// null.
    /// </summary>
    public class OpenPostAanmaningDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// The date is nullable, so a reminder without a date drops the key.
        /// </summary>
        [JsonProperty("datum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Datum { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        /// <summary>
        /// "P" for by post; anything else is by e-mail.
        /// </summary>
        [JsonProperty("per", NullValueHandling = NullValueHandling.Ignore)]
        public string Per { get; set; }
    }
}
