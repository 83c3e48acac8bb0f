/*
 * Holds a stored email template: its id, its name, cc and bcc addresses, subject and body text.
 */
namespace SOLTALIX.App.Core.Models
{
    public class EmailSjabloon
    {
        public int Id { get; set; }
        public string Naam { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
