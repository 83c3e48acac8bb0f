/*
 * An open item paired with its row index and the currency field used to enter an amount against
 * it.
 */
using SOLTALIX.App.Core.Forms;
using System;

namespace SOLTALIX.App.Core.Models.View
{
    public class OpenPostWithBedrag
    {
        public int Index { get; set; }

        public CurrencyFormField BedragFormField { get; set; }

        public OpenPost OpenPost { get; set; }
    }
}
