namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Project that hours are booked on; RelatieId is the customer it is invoiced to.
    /// </summary>
    public class Project
    {
        public int Id { get; set; }
        public int? RelatieId { get; set; }
        public string Naam { get; set; }
        public string Omschrijving { get; set; }
        public bool Actief { get; set; }
        public bool Facturabel { get; set; }
    }
}
