/*
 * Permission areas with explicit numbers 0 to 13; Ignore is -1, so default(PermissionKey) is
 * EigenUren, not Ignore.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum PermissionKey
    {
        Ignore = -1,
        EigenUren = 0,
        DigitaalArchief = 1,
        Balans = 2,
        WinstVerlies = 3,
        OpenPosten = 4,
        Facturen = 5,
        Grootboek = 6,
        UrenConfiguratie = 7,
        Relaties = 8,
        NieuwbriefGroepenBeheren = 9,
        Artikelen = 10,
        Mutaties = 11,
        Offertes = 12,
        FactuurAbonnementen = 13,
    }
}
