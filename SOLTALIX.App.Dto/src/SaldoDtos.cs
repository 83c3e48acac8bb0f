using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The current balance of one account.
    /// </summary>
    public class SaldoDetailsDto : BaseDto
    {
        [JsonProperty("grootboekId")]
        public int GrootboekId { get; set; }

        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        [JsonProperty("saldo", NullValueHandling = NullValueHandling.Ignore)]
        public double? Saldo { get; set; }
    }

    /// <summary>
    /// The balance of every means of payment (bank and cash accounts).
    /// </summary>
    public class SaldoBetalingsmiddelenDto : BaseDto
    {
        [JsonProperty("saldi", NullValueHandling = NullValueHandling.Ignore)]
        public IList<SaldoDetailsDto> Saldi { get; set; } = new List<SaldoDetailsDto>();
    }

    /// <summary>
    /// The dashboard's sum of the means of payment.
    /// </summary>
    public class SaldoBetalingsMiddelenOverviewDto : BaseDto
    {
        [JsonProperty("saldoBetalingsmiddelen", NullValueHandling = NullValueHandling.Ignore)]
        public double? SaldoBetalingsmiddelen { get; set; }
    }
}
