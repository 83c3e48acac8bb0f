/*
 * Defines the request and response shapes for mailing invoices and quotes. EmailSjabloonDto
 * carries a stored template. EmailDataDto carries the sender, recipients, subject and body of one
 * mail, and the invoice and quote requests extend it with the template id and the document id.
 * EmailResponseDto returns the outcome. Null strings are omitted from the JSON, while the int and
 * bool fields are always written.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A mail template.
    /// </summary>
    public class EmailSjabloonDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("naam", NullValueHandling = NullValueHandling.Ignore)]
        public string Naam { get; set; }

        /// <summary>
        /// The template's cc and bcc are single strings; how several addresses are separated is
        /// left to the server.
        /// </summary>
        [JsonProperty("cc", NullValueHandling = NullValueHandling.Ignore)]
        public string Cc { get; set; }

        [JsonProperty("bcc", NullValueHandling = NullValueHandling.Ignore)]
        public string Bcc { get; set; }

        [JsonProperty("subject", NullValueHandling = NullValueHandling.Ignore)]
        public string Subject { get; set; }

        [JsonProperty("body", NullValueHandling = NullValueHandling.Ignore)]
        public string Body { get; set; }
    }

    /// <summary>
    /// A mail filled in from a template for one invoice or quote.
    /// </summary>
    public class EmailDataDto : BaseDto
    {
        [JsonProperty("vanNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string VanNaam { get; set; }

        [JsonProperty("vanEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string VanEmail { get; set; }

        [JsonProperty("aanEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string AanEmail { get; set; }

        [JsonProperty("ccEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string CcEmail { get; set; }

        [JsonProperty("bccEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string BccEmail { get; set; }

        [JsonProperty("subject", NullValueHandling = NullValueHandling.Ignore)]
        public string Subject { get; set; }

        [JsonProperty("body", NullValueHandling = NullValueHandling.Ignore)]
        public string Body { get; set; }
    }

    /// <summary>
    /// Sends an invoice by mail.
    /// </summary>
    public class FactuurEmailRequestDto : EmailDataDto
    {
        /// <summary>
        /// Always serialized, so an unset template id is sent as 0.
        /// </summary>
        [JsonProperty("emailSjabloonId")]
        public int EmailSjabloonId { get; set; }

        [JsonProperty("factuurId")]
        public int FactuurId { get; set; }

        /// <summary>
        /// Always sent; false unless the caller sets it.
        /// </summary>
        [JsonProperty("factuurUbl")]
        public bool FactuurUbl { get; set; }
    }

    /// <summary>
    /// Sends a quote by mail.
    /// </summary>
    public class OfferteEmailRequestDto : EmailDataDto
    {
        /// <summary>
        /// Always serialized, so an unset template id is sent as 0.
        /// </summary>
        [JsonProperty("emailSjabloonId")]
        public int EmailSjabloonId { get; set; }

        [JsonProperty("offerteId")]
        public int OfferteId { get; set; }
    }

    /// <summary>
    /// A non-empty ErrorMessage means the mail was not sent.
    /// </summary>
    public class EmailResponseDto : BaseDto
    {
        /// <summary>
        /// A null message is not written when serializing, and a JSON null leaves the property
        /// null.
        /// </summary>
        [JsonProperty("errorMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }
    }
}
