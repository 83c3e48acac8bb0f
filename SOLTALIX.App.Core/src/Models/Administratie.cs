/*
 * A plain data holder that identifies an administration by id, company, name and place.
 */
namespace SOLTALIX.App.Core.Models
{
    public class Administratie
    {
        public int Id { get; set; }
        public string Bedrijf { get; set; }
        public string Naam { get; set; }
        public string Plaats { get; set; }
    }
}
