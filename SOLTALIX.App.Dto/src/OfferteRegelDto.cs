namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// An offerte line as the server returns it: the same fields as the line that is sent.
    /// </summary>
    public class OfferteRegelDto : CreateUpdateOfferteRegelDto
    {
    }
}
