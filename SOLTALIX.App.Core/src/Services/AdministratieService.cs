/*
 * Lists the administraties a user can switch to, switches between them, and decides whether the
 * user should be asked to choose one. Lists come from a local DAO cache unless an update is forced
 * or the cache is empty. Otherwise they come from the client, and the mapped results overwrite the
 * cache. Accountants use a separate client call but the same DAO. A successful switch wipes memory
 * and cache through the app state service and records the choice in preferences. The stored id and
 * repeat counter then feed ShouldChooseAdministatie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Services
{
	public class AdministratieService : ServiceBase, IAdministratieService
	{
		private readonly IAdministratieClient _administratieClient;
		private readonly IAdministratieDao _administratieDao;
		private readonly IUserService _userService;
		private readonly IAuthService _authService;
		private readonly IAppStateService _appStateService;
		private readonly IPreferences _preferences;
		private readonly ILogService _logService;
		private readonly IMapper _mapper;

		public AdministratieService(
			IAdministratieClient administratieClient,
			IAdministratieDao administratieDao,
			IUserService userService,
			IAuthService authService,
			IAppStateService appStateService,
			IPreferences preferences,
			ILogService logService,
			IMapper mapper)
		{
			_administratieClient = administratieClient;
			_administratieDao = administratieDao;
			_userService = userService;
			_authService = authService;
			_appStateService = appStateService;
			_preferences = preferences;
			_logService = logService;
			_mapper = mapper;
		}

		/// <summary>
		/// Defaults to a forced server fetch. A failed fetch counts as false, not as an error.
		/// </summary>
		public async Task<bool> HasMultipleAdministaties(bool forceUpdate = true)
		{
			var administratiesResponse = await GetAdministratiesForSwitch(forceUpdate);
			return administratiesResponse.Success && administratiesResponse.Result.Count > 1;
		}

		public async Task<bool> ShouldChooseAdministatie()
		{
			_logService.Info(this, "Start", nameof(ShouldChooseAdministatie));
			// Accountants are always asked to choose, with no fetch. LoggedInUser is dereferenced
			// without a null check, so a logged-in user is a precondition.
			if (_userService.LoggedInUser.IsAccountant)
			{
                _logService.Info(this, "IsAccountant", nameof(ShouldChooseAdministatie));
				return true;
			}

			// True when nothing has been stored yet (0), or when the stored administratie has been
			// picked fewer times in a row than AppConstants.AdministratieSelectedThreshold.
			var shouldChoose = SelectedAdministratie == 0 || AdministratieSelectedCount < AppConstants.AdministratieSelectedThreshold;
            _logService.Info(this, "GetAdministratiesForSwitch", nameof(ShouldChooseAdministatie));
		    var administratiesResponse = await GetAdministratiesForSwitch(true);
            var result = administratiesResponse.Success && administratiesResponse.Result.Count() > 1;

			// If the list cannot be loaded, the user is asked to choose rather than silently
			// skipped.
			if(!administratiesResponse.Success)
			{
                _logService.Info(this, "GetAdministratiesForSwitch failed", nameof(ShouldChooseAdministatie));
				return true;
            }

            _logService.Info(this, $"ShouldChooseAdministatie end with: {result & shouldChoose}", nameof(ShouldChooseAdministatie));
            // Both conditions must hold. With only one administratie the answer is false, however
            // often it was picked.
            return result && shouldChoose;
		}

		public async Task<ServiceResult> SwitchAdministratie(int administratieId)
		{
			var currentAdministratieId = _userService.LoggedInUser?.CurrentAdministratie?.Id;
			// Switching to the current administratie skips the server call and the cache wipe, but
			// still counts toward the repeat counter. A null user or administratie yields no id
			// and takes the server path.
			if (currentAdministratieId.HasValue && currentAdministratieId.Value == administratieId)
			{
				StoreAdministratieChoice(administratieId);
				return ServiceResult.SuccessResult();
			}

			var response = await _authService.SwitchAdministratie(administratieId);

			if (response.Success)
			{
				// The wipe and the stored choice only happen on success. A failed response is
				// returned unchanged and leaves preferences untouched.
				_appStateService.WipeMemoryAndCache();
				StoreAdministratieChoice(administratieId);
			}

			return response;
		}

		public async Task<ServiceResult<IList<Administratie>>> GetAdministratiesForSwitch(bool forceUpdate = false)
		{
			try
			{
				// Sets the error-text context on every call, because this service shares
				// ServiceBase formatting across its operations.
				SetupFormattedErrors("de administraties");

				if (_userService.LoggedInUser.IsAccountant)
				{
					return await GetAccountantAdministraties(forceUpdate);
				}

				return await GetConnectedAdministraties(forceUpdate);
			}
			catch (EbCommunicationException e)
			{
				return HandleCommunicationException<ServiceResult<IList<Administratie>>>(e);
			}
		}

		public async Task<ServiceResult<IList<Administratie>>> GetConnectedAdministraties(bool forceUpdate = false)
		{
			//Check cache
			var administraties = _administratieDao.GetItems();
			// The cache is used only when it has at least one item and no update is forced. An
			// empty cache always triggers a fetch.
			if (!forceUpdate && administraties != null && administraties.Count() > 0)
			{
				return ServiceResult.SuccessResult(administraties);
			}

			var response = await _administratieClient.GetAdministraties();

			if (response.Success)
			{
				// Store in cache
				var mappedAdministraties = response.Administraties.Select(x => _mapper.Map<Administratie>(x)).ToList();
				// Overwrite replaces the whole cached set with the fresh list.
				_administratieDao.Overwrite(mappedAdministraties);

				return ServiceResult.SuccessResult<IList<Administratie>>(mappedAdministraties);
			}

			// The error type comes from the response error, but the message shown is always the
			// generic text.
			return new ServiceResult<IList<Administratie>>
			{
				Error = response.Error.GetServiceErrorType(),
				ErrorMessage = ErrorTextSource.GetText("GenericError")
			};
		}

		public async Task<ServiceResult<IList<Administratie>>> GetAccountantAdministraties(bool forceUpdate = false)
		{
			var administraties = _administratieDao.GetItems();
			// This reads the same DAO as GetConnectedAdministraties. Without forceUpdate, a list
			// cached by either method is returned by both.
			if (!forceUpdate && administraties != null && administraties.Count() > 0)
			{
				return ServiceResult.SuccessResult(administraties);
			}
			var response = await _administratieClient.GetAccountantAdministraties();

			if (response.Success)
			{
				var mappedAdministraties = response.Administraties.Select(x => _mapper.Map<Administratie>(x)).ToList();
				_administratieDao.Overwrite(mappedAdministraties);

				return ServiceResult.SuccessResult<IList<Administratie>>(mappedAdministraties);
			}

			return new ServiceResult<IList<Administratie>>
			{
				Error = response.Error.GetServiceErrorType(),
				ErrorMessage = ErrorTextSource.GetText("GenericError")
			};
		}

		/// <summary>
		/// Repeating the stored id increments the counter, and any other id resets it to 1. For
		/// example, with 5 stored and count 2, choosing 5 gives count 3, while choosing 7 stores 7
		/// with count 1.
		/// </summary>
		private void StoreAdministratieChoice(int administratieId)
		{
			if (SelectedAdministratie == administratieId)
			{
				AdministratieSelectedCount++;
			}
			else
			{
				SelectedAdministratie = administratieId;
				AdministratieSelectedCount = 1;
			}
		}

		/// <summary>
		/// Persisted in preferences under "NrofAdminSelections", so the count survives restarts. It
		/// reads 0 when unset.
		/// </summary>
		private int AdministratieSelectedCount
		{
			get => _preferences.Get("NrofAdminSelections", 0);
			set => _preferences.Set("NrofAdminSelections", value);
		}

		/// <summary>
		/// Stored under the property name. The default 0 means no administratie has been chosen.
		/// </summary>
		private int SelectedAdministratie
		{
			get => _preferences.Get(nameof(SelectedAdministratie), 0);
			set => _preferences.Set(nameof(SelectedAdministratie), value);
		}
	}
}
