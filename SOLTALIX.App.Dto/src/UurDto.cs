using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class UurDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("id", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty("datum", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? Datum { get; set; }

        [JsonProperty("medewerker", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Medewerker { get; set; }

        [JsonProperty("activiteit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Activiteit { get; set; }

        [JsonProperty("project", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Project { get; set; }

        [JsonProperty("aantalUren", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? AantalUren { get; set; }

        [JsonProperty("aantalKilometers", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? AantalKilometers { get; set; }

        [JsonProperty("opmerkingen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Opmerkingen { get; set; }

        [JsonProperty("activiteitId", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int ActiviteitId { get; set; }

        [JsonProperty("projectId", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int ProjectId { get; set; }

        [JsonProperty("medewerkerId", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int MedewerkerId { get; set; }

        [JsonProperty("invoerDatum", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? InvoerDatum { get; set; }
    }
}
