/*
 * Declares the service contracts the core layer calls for each business area. Most async methods
 * return ServiceResult or ServiceResult<T>, so a caller checks the result instead of catching
 * errors. Several services pair a server call with a synchronous read from local storage or cache,
 * such as GetItemByIdFromStorage or GetCustomFieldsFromCache. Boolean forceUpdate or forceRefresh
 * parameters let a caller ask for fresh data, and their defaults differ per method. Paginated
 * areas extend IPaginatedServiceBase, while open posten repeat the paging calls per OpenPostType.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.OpenPosten;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IAbonnementenService
    {
        Task<bool> HasAbonnementWithIncasso(int relatieId);
    }

    public interface IActiviteitenService
    {
        Task<ServiceResult<Activiteit>> CreateActiviteit(Activiteit activiteit);
    }

    public interface IAdministratieService
    {
        /// <summary>
        /// Defaults to forceUpdate false, while HasMultipleAdministaties below defaults to true.
        /// </summary>
        Task<ServiceResult<IList<Administratie>>> GetAdministratiesForSwitch(bool forceUpdate = false);
        /// <summary>
        /// IAuthService declares a SwitchAdministratie with the same signature.
        /// </summary>
        Task<ServiceResult> SwitchAdministratie(int administratieId);
        Task<bool> ShouldChooseAdministatie();
        Task<bool> HasMultipleAdministaties(bool forceUpdate = true);
    }

    public interface IApiVersionService
    {
        /// <summary>
        /// forceUpdate has no default here, so every caller must choose.
        /// </summary>
        Task<ServiceResult<ApiVersion>> GetApiVersion(bool forceUpdate);
        Task<ServiceResult<ApiVersion>> ValidateApiVersion();
    }
    public interface IAppLifeCycleService
    {
        bool InForeground { get; }
        void HandleOnAppResume();
        void HandleOnAppSleep();
        void HandleOnAppStart();
    }
    /// <summary>
    /// Two levels of wiping: one named for memory and cache only, the other for everything.
    /// </summary>
    public interface IAppStateService
    {
        void WipeMemoryAndCache();
        void WipeAll();
    }
    public interface IArtikelenService
    {
        Task<ServiceResult<Artikel>> GetArtikel(int id);
        Task<ServiceResult<Artikel>> Create(ProductDienstRegel factuurRegel, bool prijsInclIsLeading);
    }
    public interface IAuthService
    {
        /// <summary>
        /// Only the first step returns a LoginResponse. The two-factor step takes the username plus
        /// code and returns a non-generic result.
        /// </summary>
        Task<ServiceResult<LoginResponse>> Login(string username, string password);
        Task<ServiceResult> LoginTwoFactor(string username, string code);
        Task<ServiceResult> SwitchAdministratie(int administratieId);
        Task<ServiceResult> RefreshTokenAndUser();
        Task Logout();
    }

    public interface IBalansService
    {
        /// <summary>
        /// The balance is requested up to an end date only, with a flag for showing groups.
        /// </summary>
        Task<ServiceResult<BalansOverzicht>> GetOverzicht(DateTime endDate, bool showGroups);
    }

    public interface IBestandenService
    {
        Task<ServiceResult<Directory>> GetRootDirectory();
        Task<ServiceResult<Directory>> GetDirectory(int id);
        Task<ServiceResult<Models.File>> DownloadDocument(int fileId);
        /// <summary>
        /// The V1 file members are synchronous, unlike the server-side file calls around them.
        /// UploadV1File is the exception and is async.
        /// </summary>
        bool V1FilesAvailable();
        ServiceResult<IList<V1File>> GetV1Files();
        /// <summary>
        /// directoryId is optional; the scan flag is passed explicitly on each upload.
        /// </summary>
        Task<ServiceResult<Models.File>> UploadFile(string fileName, string filePath, bool scan, int? directoryId = null);
        Task<ServiceResult<Models.File>> UploadV1File(V1File v1File, bool scan);
        ServiceResult DeleteV1File(V1File v1File);
        ServiceResult<string> GetV1ImageData(string filePath);
        Task<ServiceResult> ScanFile(int fileId);
        Directory GetDirectoryFromStorage(int directoryId);
        Task<ServiceResult<Models.File>> GetFile(int fileId);
        Task<ServiceResult<Models.File>> UpdateFile(Models.File file, string newFileName, int? newDirectoryId);
        /// <summary>
        /// Create and update share the setAsMenHInbox flag.
        /// </summary>
        Task<ServiceResult<Models.Directory>> CreateDirectory(Models.Directory directory, bool setAsMenHInbox);
        Task<ServiceResult<Models.Directory>> UpdateDirectory(Models.Directory directory, bool setAsMenHInbox);
        Task<ServiceResult> DeleteDirectory(int directoryId);
        Task<ServiceResult> DeleteFile(int fileId);
    }

    public interface IBtwCodesService
    {
        /// <summary>
        /// Both btw code lists default to forceRefresh false, unlike the dashboard calls, which
        /// default to forceUpdate true.
        /// </summary>
        Task<ServiceResult<IList<BtwCode>>> GetVerkoopBtwCodes(bool forceRefresh = false);
        Task<ServiceResult<IList<BtwCode>>> GetInkoopBtwCodes(bool forceRefresh = false);
    }
    public interface IConnectivityService
    {
        /// <summary>
        /// A synchronous and an async check. Both take an optional message, as does
        /// ShowNoInternetAlert.
        /// </summary>
        bool CheckInternetConnection(string message = null);
        Task<bool> CheckInternetConnectionAsync(string message = null);
        void ShowNoInternetAlert(string message = null);
    }

    public interface ICustomFieldService
    {
        /// <summary>
        /// The async call fetches the fields. GetCustomFieldsFromCache returns a plain list with no
        /// ServiceResult.
        /// </summary>
        Task<ServiceResult<IList<RelatieCustomField>>> GetCustomFields();
        IList<RelatieCustomField> GetCustomFieldsFromCache();
    }

    public interface IDashboardService
    {
        /// <summary>
        /// All three dashboard calls default to forceUpdate true.
        /// </summary>
        Task<ServiceResult<WinstVerliesComparison>> GetWinstVerliesComparison(bool forceUpdate = true);
        Task<ServiceResult<BetalingsmiddelenOverview>> GetBetalingsmiddelenOverview(bool forceUpdate = true);
        Task<ServiceResult<OpenPostenOverview>> GetOpenPostenOverview(bool forceUpdate = true);
    }

    public interface IEenhedenService
    {
        Task<ServiceResult<IList<Eenheid>>> GetEenheden(bool forceRefresh = false);
    }

    public interface IEmailSjablonenService
    {
        Task<ServiceResult<EmailSjabloon>> GetDetails(int id);
    }

    public interface IFacturenService : IPaginatedServiceBase<Factuur>
    {
        Task<ServiceResult<string>> DownloadFactuur(int factuurId);
        /// <summary>
        /// Gives the defaults for the next invoice; the relatie, template and payment-term parts are
        /// nullable and may be missing.
        /// </summary>
        Task<(string factuurNummer, int? relatieId, int? sjabloonId, int? betalingsTermijn, string machtigingsKenmerk)> GetNextData();
        Task<ServiceResult<FactuurSettings>> GetFactuurSettings();
        /// <summary>
        /// addToDao has no default, so each caller decides whether the created invoice is also
        /// stored locally.
        /// </summary>
        Task<ServiceResult<Factuur>> Create(Factuur factuur, bool addToDao);
        Task<ServiceResult<Factuur>> GetDetails(int factuurId);
        Task<ServiceResult> Delete(int factuurId);
        Factuur GetItemByIdFromStorage(int id);
        /// <summary>
        /// Takes the ids of the edited and deleted invoice lines alongside the invoice.
        /// </summary>
        Task<ServiceResult<Factuur>> Update(Factuur factuur, List<int> editedFactuurRegelIds, List<int> deletedFactuurRegelIds);
        /// <summary>
        /// Totals are computed for a set of lines under a given incl/excl btw mode and come back
        /// wrapped in a ServiceResult.
        /// </summary>
        Task<ServiceResult<FactuurTotalsResult>> CalculateFactuurTotals(InclusiefExclusiefBtw inclusiefExclusiefBtw,
            IList<ProductDienstRegel> factuurRegels);
        /// <summary>
        /// The converted price is nullable inside the result, and the btw code is passed as a
        /// string.
        /// </summary>
        Task<ServiceResult<double?>> CalculatePrijsExcl(double prijsIncl, string btwCode);
        Task<ServiceResult<double?>> CalculatePrijsIncl(double prijsExcl, string btwCode);
        Task<ServiceResult> EmailFactuur(EmailFactuur emailModel);
        /// <summary>
        /// Synchronous, with no ServiceResult.
        /// </summary>
        EmailFactuur GetLastFactuurEmail();
        Task<ServiceResult<EmailDataDto>> GetMailData(int factuurId, int sjabloonId);

    }
    public interface IFeedbackService
    {
        Task<ServiceResult> SendFeedback(string feedback);
    }

    public interface IFilterService
    {
        /// <summary>
        /// All three are generic over a BaseFilter subtype with an optional keyPrefix. GetFilter
        /// returns the filter itself rather than a ServiceResult.
        /// </summary>
        ServiceResult StoreFilter<T>(T filter, string keyPrefix = null) where T : BaseFilter;
        T GetFilter<T>(string keyPrefix = null) where T : BaseFilter;
        ServiceResult RemoveCurrentFilter<TFilter>(string keyPrefix = null) where TFilter : BaseFilter;
    }
    /// <summary>
    /// Paged with GrootboekOverzichtRegel as item and the whole GrootboekOverzicht as result, not a
    /// list.
    /// </summary>
    public interface IGrootboekService : IPaginatedServiceBase<GrootboekOverzichtRegel, GrootboekOverzicht>
    {
        Task<(string code, string omschrijving)> GetGrootboekData(int id);
        /// <summary>
        /// Returns a tuple whose saldo is nullable.
        /// </summary>
        Task<(string code, string omschrijving, double? saldo)> GetGrootboekSaldo(int id);
    }
    public interface IKostenplaatsService
    {
        Task<ServiceResult<IList<Kostenplaats>>> GetKostenplaatsen();
    }
    /// <summary>
    /// Members (leden) of a vereniging or stichting: relaties kept in their own store.
    /// </summary>
    public interface ILedenService : IRelatieServiceBase
    {
    }
    public interface IMutatiesService : IPaginatedServiceBase<Mutatie>
    {
        Task<ServiceResult<Mutatie>> Create(Mutatie mutatie);
        /// <summary>
        /// Next-entry data is requested per MutatieSoort.
        /// </summary>
        Task<ServiceResult<NextMutatieDataDto>> GetNextMutatieData(MutatieSoort soort);
    }
    public interface IOffertesService : IPaginatedServiceBase<Offerte>
    {
        Task<ServiceResult<Offerte>> GetDetails(int offerteId);
        Offerte GetItemByIdFromStorage(int id);
        Task<ServiceResult<Offerte>> CreateOfferteregel(int offerteId, ProductDienstRegel regel);
        Task<ServiceResult<Offerte>> DeleteOfferteregel(int offerteId, int offerteregelId);
        Task<ServiceResult<Offerte>> UpdateOfferteRegel(int offerteId, ProductDienstRegel regel);
        Task<ServiceResult<Offerte>> UpdateMultipleOfferteRegels(int offerteId, List<ProductDienstRegel> regelsToUpdate);
        Task<ServiceResult<IList<OfferteVoortgang>>> GetVoortgang(int offerteId);
        Task<ServiceResult<OfferteVoortgang>> CreateVoortgang(int offerteId, OfferteVoortgang voortgang);
        Task<ServiceResult<OfferteVoortgang>> UpdateVoortgang(int offerteId, OfferteVoortgang voortgang);
        Task<ServiceResult<OfferteVoortgang>> GetVoortgangDetails(int offerteId, int offerteVoortgangId);
        Task<ServiceResult> DeleteVoortgang(int offerteId, int offerteVoortgangId);
        Task<ServiceResult<Offerte>> CreateOfferte(Offerte offerte);
        /// <summary>
        /// Returns a plain string with no ServiceResult wrapper.
        /// </summary>
        Task<string> GetNextOfferteNummer();
        Task<ServiceResult> EmailOfferte(EmailOfferte emailModel);
        Task<ServiceResult> DeleteOfferte(int offerteId);
        Task<ServiceResult<Offerte>> UpdateOfferte(Offerte offerte);
        Task<ServiceResult<EmailDataDto>> GetMailData(int offerteId, int sjabloonId);
        Task<ServiceResult<IList<OfferteAfspraak>>> GetAfspraken(int offerteId);
        Task<ServiceResult<OfferteAfspraak>> CreateAfspraak(int offerteId, OfferteAfspraak afspraak);
        Task<ServiceResult<OfferteAfspraak>> UpdateAfspraak(int offerteId, OfferteAfspraak afspraak);
        Task<ServiceResult> DeleteAfspraak(int offerteId, int afspraakId);
        Task<ServiceResult<string>> DownloadOfferte(int offerteId);
    }
    /// <summary>
    /// Mirrors the paging operations without extending IPaginatedServiceBase. Each storage, fetch,
    /// cancel and availability call takes an OpenPostType, so every type pages on its own.
    /// </summary>
    public interface IOpenPostenService
    {
        OpenPostenResponse GetOpenPostenFromStorage(OpenPostType type);
        /// <summary>
        /// saveInDao defaults to true for both the first fetch and loading more.
        /// </summary>
        Task<ServiceResult<OpenPostenResponse>> GetOpenPosten(OpenPostType type, OpenPostenListRequestDto listRequest = null, bool saveInDao = true);
        Task<ServiceResult<OpenPostenResponse>> LoadMoreOpenPosten(OpenPostType type, OpenPostenListRequestDto listRequest = null, bool saveInDao = true);
        void CancelLoadMore(OpenPostType type);
        bool MoreOpenPostenAvailable(OpenPostType type);
        /// <summary>
        /// A bijlage is looked up by mutatieNummer, while details need a relatieId plus a
        /// factuurNummer.
        /// </summary>
        Task<ServiceResult<OpenPost>> GetOpenPostBijlage(int mutatieNummer);
        Task<ServiceResult<OpenPost>> GetOpenPostDetails(int relatieId, string factuurNummer);
        void CancelGetData(OpenPostType type);
        void ClearFromStorage(OpenPostType type);
    }
}
