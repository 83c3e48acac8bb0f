/*
 * Names each kind of list a picker can be filled from, such as activities, projects, VAT codes,
 * ledger accounts and templates; IPickerItemDao takes it as the key for reading and overwriting
 * items.
 */
namespace SOLTALIX.App.Core.Constants.Enums
{
    public enum PickerItemType
    {
        /// <summary>
        /// Other is value 0 and so the default.
        /// </summary>
        Other,
        Activiteiten,
        Projecten,
        Users,
        Relaties,
        GrootboekTegenrekeningen,
        VerkoopBtwCodes,
        InkoopBtwCodes,
        MailingLijsten,
        FactuurSjablonen,
        GrootboekDebiteurenRekeningen,
        GrootboekCrediteurenRekeningen,
        Artikelen,
        Eenheid,
        StandaardFacturen,
        EmailFactuurSjablonen,
        AllBtwCodes,
        MutatieGrootboekRekeningen,
        MutatieGrootboekTegenrekeningen,
        Offertestatussen,
        VoortgangSoorten,
        OfferteSjablonen,
        EmailOfferteSjablonen,
    }
}
