/*
 * Fetches and creates articles through the article client and maps the DTO responses to the
 * Artikel model with AutoMapper. A response with Success false becomes the base class's default
 * error result. An EbCommunicationException becomes a failed ServiceResult through
 * HandleCommunicationException, so neither method throws for communication errors.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class ArtikelenService : ServiceBase, IArtikelenService
    {
        private IArtikelenClient _client;
        private IMapper _mapper;

        public ArtikelenService(IArtikelenClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
        }
        
        /// <summary>
        /// On success, the whole response DTO is mapped to Artikel. Otherwise DefaultErrorResult
        /// builds the failure from the same response.
        /// </summary>
        public async Task<ServiceResult<Artikel>> GetArtikel(int id)
        {
            try
            {
                var artikelDto = await _client.GetArtikel(id);
                if (artikelDto.Success)
                {
                    return ServiceResult.SuccessResult(_mapper.Map<Artikel>(artikelDto));
                }

                return DefaultErrorResult<ServiceResult<Artikel>>(artikelDto);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<Artikel>>(ex, "Getting artikel failed");
            }
        }

        /// <summary>
        /// Builds a new article from an invoice line, copying its code, description, unit, VAT
        /// code, accounts, cost center and both unit prices.
        /// </summary>
        public async Task<ServiceResult<Artikel>> Create(ProductDienstRegel factuurRegel, bool prijsInclIsLeading)
        {
            try
            {
                var artikelDto = new ArtikelDto
                {
                    Code = factuurRegel.Code,
                    Omschrijving = factuurRegel.Omschrijving,
                    EenheidId = factuurRegel.EenheidId,
                    BtwCode = factuurRegel.BtwCode,
                    GrootboekrekeningId = factuurRegel.TegenrekeningId,
                    KostenplaatsId = factuurRegel.KostenplaatsId,
                    PrijsExclusief = factuurRegel.PrijsPerEenheidExcl,
                    PrijsInclusief = factuurRegel.PrijsPerEenheidIncl,
                    InclPrijsIsLeading = prijsInclIsLeading
                };
                
                var artikelResponse = await _client.Create(artikelDto);
                if (artikelResponse.Success)
                {
                    // The created article returned by the server is mapped, so the result carries
                    // whatever the server assigned, not the local DTO.
                    return ServiceResult.SuccessResult(_mapper.Map<Artikel>(artikelResponse));
                }

                return DefaultErrorResult<ServiceResult<Artikel>>(artikelResponse);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<Artikel>>(ex, "Getting artikel failed");
            }

        }
    }
}
