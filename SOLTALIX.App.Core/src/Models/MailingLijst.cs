namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Newsletter list a relatie can be subscribed to; IsSelected is the check in the relatie form.
    /// </summary>
    public class MailingLijst
    {
        public int Id { get; set; }
        public string Naam { get; set; }
        public bool IsSelected { get; set; }
    }
}
