using System;
using System.ComponentModel;
using SOLTALIX.App.Core.Models.Enums;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieDetailsDto : BaseDto 
    {
        [JsonProperty("bedrijfOfParticulier", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public BedrijfParticulier BedrijfOfParticulier { get; set; }
        
        [JsonProperty("kvkNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string KvkNummer { get; set; }
        
        [JsonProperty("contactPersoon", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ContactPersoon { get; set; }
        
        [JsonProperty("geslacht", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public Geslacht? Geslacht { get; set; }
        
        [JsonProperty("aanhef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Aanhef { get; set; }
        
        [JsonProperty("postAdresAdres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresAdres { get; set; }
        
        [JsonProperty("postAdresPostcode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresPostcode { get; set; }
        
        [JsonProperty("postAdresPlaats", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresPlaats { get; set; }
        
        [JsonProperty("postAdresLand", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresLand { get; set; }
        
        [JsonProperty("faxNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FaxNummer { get; set; }
        
        [JsonProperty("emailFacturen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EmailFacturen { get; set; }
        
        [JsonProperty("emailHerinneringen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EmailHerinneringen { get; set; }
        
        [JsonProperty("website", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Website { get; set; }
        
        [JsonProperty("iban", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Iban { get; set; }
        
        [JsonProperty("bic", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Bic { get; set; }
        
        [JsonProperty("hasSepaMachtiging", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool HasSepaMachtiging { get; set; }
        
        [JsonProperty("sepaMachtigingSoort", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SepaMachtigingSoort? SepaMachtigingSoort { get; set; }
        
        [JsonProperty("sepaMachtigingId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SepaMachtigingId { get; set; }
        
        [JsonProperty("sepaMachtigingDatumOndertekening", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? SepaMachtigingDatumOndertekening { get; set; }
        
        [JsonProperty("btwNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string BtwNummer { get; set; }
        
        [JsonProperty("standaardGrootboekRekeningId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? StandaardGrootboekRekeningId { get; set; }
        
        [JsonProperty("standaardGrootboekRekeningOmschrijving", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string StandaardGrootboekRekeningOmschrijving { get; set; }
        
        [JsonProperty("betalingsTermijnDagen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? BetalingsTermijnDagen { get; set; }
        
        [JsonProperty("menHAllowMail", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool MenHAllowMail { get; set; }
        
        [JsonProperty("menHAllowHerken", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool MenHAllowHerken { get; set; }
        
        [JsonProperty("notitie", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Notitie { get; set; }
        
        [JsonProperty("geenEmail", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool GeenEmail { get; set; }
        
        [JsonProperty("customFieldValues", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<CustomRelatieFieldValueDto> CustomFieldValues { get; set; }
        
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [JsonProperty("code", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        [JsonProperty("bedrijf", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Bedrijf { get; set; }
        
        [JsonProperty("adres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Adres { get; set; }
        
        [JsonProperty("postcode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Postcode { get; set; }
        
        [JsonProperty("plaats", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }
        
        [JsonProperty("land", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Land { get; set; }
        
        [JsonProperty("email", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        
        [JsonProperty("telefoonnummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Telefoonnummer { get; set; }
        
        [JsonProperty("mobielNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MobielNummer { get; set; }
        
        [JsonProperty("soort", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Soort { get; set; }
        
        [JsonProperty("inactief", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool Inactief { get; set; }
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieDto : BaseDto 
    {
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [JsonProperty("code", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        [JsonProperty("bedrijf", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Bedrijf { get; set; }
        
        [JsonProperty("adres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Adres { get; set; }
        
        [JsonProperty("postcode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Postcode { get; set; }
        
        [JsonProperty("plaats", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }
        
        [JsonProperty("land", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Land { get; set; }
        
        [JsonProperty("email", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        
        [JsonProperty("telefoonnummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Telefoonnummer { get; set; }
        
        [JsonProperty("mobielNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MobielNummer { get; set; }
        
        [JsonProperty("soort", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Soort { get; set; }
        
        [JsonProperty("inactief", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool Inactief { get; set; }
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieDtoPagedResponse : BaseDto, IPagedResponse<RelatieDto>, IPagedResponse 
    {
        [JsonProperty("currentStartPage", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int CurrentStartPage { get; set; }
        
        [JsonProperty("currentPage", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int CurrentPage { get; set; }
        
        [JsonProperty("pageSize", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int PageSize { get; set; }
        
        [JsonProperty("hasMoreRows", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool HasMoreRows { get; set; }
        
        [JsonProperty("items", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<RelatieDto> Items { get; set; }
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieMailingLijstResponseDto : BaseDto 
    {
        [JsonProperty("nieuwsbriefgroepen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<MailingLijstDto> Nieuwsbriefgroepen { get; set; }

        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieMailinglijstUpdateDto : BaseDto 
    {
        [JsonProperty("mailinglijstIds", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<int> MailinglijstIds { get; set; }

        
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatiesRequestDto : BaseDto, IListRequestDto 
    {
        [JsonProperty("searchTerm", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }
        
        [JsonProperty("sortBy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public RelatieSortOptions SortBy { get; set; }
        
        [JsonProperty("sortDirection", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ListSortDirection SortDirection { get; set; }
        
        [JsonProperty("startPage", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? StartPage { get; set; }
        
        [JsonProperty("page", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int Page { get; set; }
        
        [JsonProperty("pageSize", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int PageSize { get; set; }
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieUpdateDto : BaseDto 
    {
        [JsonProperty("machtigingDoorvoeren", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool MachtigingDoorvoeren { get; set; }
        
        [JsonProperty("bedrijfOfParticulier", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public BedrijfParticulier BedrijfOfParticulier { get; set; }
        
        [JsonProperty("kvkNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string KvkNummer { get; set; }
        
        [JsonProperty("contactPersoon", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ContactPersoon { get; set; }
        
        [JsonProperty("geslacht", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public Geslacht? Geslacht { get; set; }
        
        [JsonProperty("aanhef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Aanhef { get; set; }
        
        [JsonProperty("postAdresAdres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresAdres { get; set; }
        
        [JsonProperty("postAdresPostcode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresPostcode { get; set; }
        
        [JsonProperty("postAdresPlaats", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresPlaats { get; set; }
        
        [JsonProperty("postAdresLand", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PostAdresLand { get; set; }
        
        [JsonProperty("faxNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FaxNummer { get; set; }
        
        [JsonProperty("emailFacturen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EmailFacturen { get; set; }
        
        [JsonProperty("emailHerinneringen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EmailHerinneringen { get; set; }
        
        [JsonProperty("website", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Website { get; set; }
        
        [JsonProperty("iban", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Iban { get; set; }
        
        [JsonProperty("bic", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Bic { get; set; }
        
        [JsonProperty("hasSepaMachtiging", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool HasSepaMachtiging { get; set; }
        
        [JsonProperty("sepaMachtigingSoort", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SepaMachtigingSoort? SepaMachtigingSoort { get; set; }
        
        [JsonProperty("sepaMachtigingId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SepaMachtigingId { get; set; }
        
        [JsonProperty("sepaMachtigingDatumOndertekening", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? SepaMachtigingDatumOndertekening { get; set; }
        
        [JsonProperty("btwNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string BtwNummer { get; set; }
        
        [JsonProperty("standaardGrootboekRekeningId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? StandaardGrootboekRekeningId { get; set; }
        
        [JsonProperty("standaardGrootboekRekeningOmschrijving", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string StandaardGrootboekRekeningOmschrijving { get; set; }
        
        [JsonProperty("betalingsTermijnDagen", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? BetalingsTermijnDagen { get; set; }
        
        [JsonProperty("menHAllowMail", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool MenHAllowMail { get; set; }
        
        [JsonProperty("menHAllowHerken", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool MenHAllowHerken { get; set; }
        
        [JsonProperty("notitie", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Notitie { get; set; }
        
        [JsonProperty("geenEmail", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool GeenEmail { get; set; }
        
        [JsonProperty("customFieldValues", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<CustomRelatieFieldValueDto> CustomFieldValues { get; set; }
        
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [JsonProperty("code", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        [JsonProperty("bedrijf", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Bedrijf { get; set; }
        
        [JsonProperty("adres", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Adres { get; set; }
        
        [JsonProperty("postcode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Postcode { get; set; }
        
        [JsonProperty("plaats", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }
        
        [JsonProperty("land", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Land { get; set; }
        
        [JsonProperty("email", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        
        [JsonProperty("telefoonnummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Telefoonnummer { get; set; }
        
        [JsonProperty("mobielNummer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MobielNummer { get; set; }
        
        [JsonProperty("soort", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Soort { get; set; }
        
        [JsonProperty("inactief", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool Inactief { get; set; }
        

    }

    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RenewTokenRequest : BaseDto 
    {
        [JsonProperty("useragent", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Useragent { get; set; }
        
        [JsonProperty("ipaddress", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Ipaddress { get; set; }
        
        [JsonProperty("username", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }
        
        [JsonProperty("password", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }
        
        [JsonProperty("previousToken", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PreviousToken { get; set; }
        

    }

}
