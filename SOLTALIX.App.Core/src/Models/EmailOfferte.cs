/*
 * Describes a quote email, adding the id of the quote that is sent.
 */
namespace SOLTALIX.App.Core.Models
{
    public class EmailOfferte : BaseEmailModel
    {
        public int OfferteId { get; set; }
    }
}
