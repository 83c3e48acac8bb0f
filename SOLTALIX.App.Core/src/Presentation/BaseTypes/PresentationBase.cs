using System.Linq;
using Acr.UserDialogs;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    /// <summary>
    /// Presentation base voor abstractie
    /// </summary>
    public abstract class PresentationBase : MvxNotifyPropertyChanged
    {
        #region Private backing fields
        private bool _canEdit;
        private bool _canCreate;
        private bool _canDelete;
        #endregion

        #region Properties
        /// <summary>
        /// Permission key used for retrieving the user permission in the ViewModel constructor.
        /// </summary>
        protected abstract PermissionKey PermissionKey { get; }

        /// <summary>
        /// The log service
        /// </summary>
        protected ILogService LogService { get; }

        /// <summary>
        /// The user service
        /// </summary>
        protected IUserService UserService { get; }

        /// <summary>
        /// The application lifecycle service
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        protected IAppLifeCycleService AppLifeCycle { get; }

        /// <summary>
        /// The analytics service
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        protected IAnalyticsService AnalyticsService { get; }

        /// <summary>
        /// The user dialogs
        /// </summary>
        protected IUserDialogs UserDialogs { get; }

        public IMvxLanguageBinder SharedTextSource => new MvxLanguageBinder("SOLTALIX.App", "Shared");
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationBase" /> class.
        /// </summary>
        protected PresentationBase(IUserService userService)
        {
            UserService = userService;

            LogService = Mvx.IoCProvider.Resolve<ILogService>();
            UserDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();
            AppLifeCycle = Mvx.IoCProvider.Resolve<IAppLifeCycleService>();
            AnalyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();

            // Runs in the base constructor, so PermissionKey is read before the derived
            // constructor body has run; it must not depend on derived fields.
            RetrievePermissions(PermissionKey);
        }
        #endregion

        public bool CanEdit
        {
            get => _canEdit;
            protected set => SetProperty(ref _canEdit, value);
        }

        public bool CanCreate
        {
            get => _canCreate;
            protected set => SetProperty(ref _canCreate, value);
        }

        public bool CanDelete
        {
            get => _canDelete;
            protected set => SetProperty(ref _canDelete, value);
        }

        // ReSharper disable once MemberCanBePrivate.Global
        protected void RetrievePermissions(PermissionKey permissionKey)
        {
            // PermissionKey.Ignore skips all checks and leaves CanCreate, CanEdit and CanDelete
            // false.
            if (permissionKey == PermissionKey.Ignore)
            {
                return;
            }

            // With no logged-in user the list is empty, so construction throws NotFound.
            var permission = (UserService.LoggedInUser?.Permissions ?? new System.Collections.Generic.List<Permission>()).FirstOrDefault(p => p.PermissionKey == permissionKey);
            if (permission == null)
            {
                // Throwing here aborts construction of the presentation when the user has no entry
                // for the key.
                throw PermissionException.NotFound(permissionKey);
            }

            // Without view rights the screen cannot be built at all; create, update and delete
            // rights are only read after this check.
            if (!permission.View)
            {
                throw PermissionException.NotGranted(permissionKey);
            }

            CanCreate = permission.Create;
            CanEdit = permission.Update;
            CanDelete = permission.Delete;
        }

        /// <summary>
        /// Handle a servicerecult with a failed result. Certain error types are handled and other errors are shown in an alert.
        /// </summary>
        /// <param name="result">The failed result</param>
        /// <typeparam name="T">The type that should be returned</typeparam>
        /// <returns>A copy of the failed result, marked as handled</returns>
        protected virtual ServiceResult<T> HandleServiceErrorResult<T>(ServiceResult result) where T : class
        {
            return ServiceResult.Copy<T>(HandleServiceErrorResult(result));
        }

        /// <summary>
        /// Handle a servicerecult with a failed result. Certain error types are handled and other errors are shown in an alert.
        /// </summary>
        /// <param name="serviceResult">The failed result</param>
        /// <returns>The failed result, marked as handled</returns>
        protected virtual ServiceResult HandleServiceErrorResult(ServiceResult serviceResult)
        {
            if (serviceResult.ErrorHandled)
            {
                return serviceResult;
            }

            LogService.Error(this, serviceResult.ToString());

            // Invalid credentials are marked handled without any alert.
            if (serviceResult.Error == ServiceErrorType.InvalidCredentials)
            {
                serviceResult.ErrorHandled = true;
                return serviceResult;
            }

            if (AppLifeCycle.InForeground)
            {
                // Falls back to the shared generic error text when the result carries no message.
                UserDialogs.Alert(serviceResult.ErrorMessage ?? Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetErrorText("GenericError"), serviceResult.ErrorTitle);
            }

            serviceResult.ErrorHandled = true;

            return serviceResult;
        }
    }
}
