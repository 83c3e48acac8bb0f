/*
 * Loads relation custom field definitions from the API and mirrors them into the local store,
 * which GetCustomFieldsFromCache then reads without a network call. A successful fetch replaces
 * the stored list entirely. A failed one returns the base class's error result and keeps the
 * previously stored items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using static SOLTALIX.App.Core.Services.BaseTypes.ServiceResult;

namespace SOLTALIX.App.Core.Services
{
    public class CustomFieldService : ServiceBase, ICustomFieldService
    {
        private readonly ICustomFieldsDao _customFieldsDao;
        private readonly IRelatiesClient _client;
        private readonly IMapper _mapper;

        public CustomFieldService(
            ICustomFieldsDao customFieldsDao,
            IRelatiesClient  relatiesclient,
            IMapper mapper
            )
        {
            _customFieldsDao = customFieldsDao;
            _client = relatiesclient;
            _mapper = mapper;
        }

        public async Task<ServiceResult<IList<RelatieCustomField>>> GetCustomFields()
        {
            var responseDto = await _client.GetCustomFields();

            if (responseDto.Success)
            {
                // The whole response DTO is mapped to the list, so the mapping configuration
                // determines which part of it becomes the fields.
                var crmCustomFields = _mapper.Map<IList<RelatieCustomField>>(responseDto);
                _customFieldsDao.Overwrite(crmCustomFields);

                return SuccessResult(crmCustomFields);
            }

            return DefaultErrorResult<ServiceResult<IList<RelatieCustomField>>>(responseDto);
        }

        public IList<RelatieCustomField> GetCustomFieldsFromCache()
        {
            return _customFieldsDao.GetItems();
        }
    }
}
