namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Start day and month of a financial year that does not begin on 1 January.
    /// </summary>
    public class GebrokenBoekjaar
    {
        public int Dag { get; set; }
        public int Maand { get; set; }
    }
}
