/*
 * Holds the shared fields for composing an email from a template: template choice, sender, cc,
 * bcc, subject, body and recipient, each marked for form generation.
 */
using SOLTALIX.App.Core.Forms;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class BaseEmailModel
    {
        /// <summary>
        /// This is a picker field tied to EmailSjabloonNaam and labelled with the EmailSjabloon
        /// text key.
        /// </summary>
        [PickerFormField("EmailSjabloonNaam", LabelKey = "EmailSjabloon")]
        public int EmailSjabloonId { get; set; }
        public string EmailSjabloonNaam { get; set; }
        [FormField]
        public string VanNaam { get; set; }
        [FormField]
        public string VanEmail { get; set; }
        [FormField]
        public string CcEmail { get; set; }
        [FormField]
        public string BccEmail { get; set; }
        [FormField]
        public string Subject { get; set; }
        [FormField]
        public string Body { get; set; }
        /// <summary>
        /// The recipient is a form field but is not persisted in LiteDB, so it starts empty on
        /// every load.
        /// </summary>
        [FormField]
        [BsonIgnore]
        public string AanEmail { get; set; }
    }
}
