/*
 * A plain postal address made of five free-text strings, none of them checked or formatted here.
 */
namespace SOLTALIX.App.Core.Models
{
    public class Adres
    {
        public string Straat { get; set; }
        public string Huisnummer { get; set; }
        public string Postcode { get; set; }
        public string Plaats { get; set; }
        public string Land { get; set; }
    }
}
