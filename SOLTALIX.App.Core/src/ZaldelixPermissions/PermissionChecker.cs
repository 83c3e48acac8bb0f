/*
 * Decides whether the logged-in user, taken from IUserService, may use a view model type or a
 * single permission. A type is allowed when it has no PermissionRequired attributes. Otherwise it
 * is allowed when any one attribute's key matches a user permission that grants any of that
 * attribute's types. Create, Update and Delete also need the View flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross;

namespace SOLTALIX.App.Core.ZaldelixPermissions
{
	public static class PermissionChecker
	{
		public static bool CheckPermissions<T>(out PermissionKey[] requiredKeys) where T : BaseViewModel
		{
			return CheckPermissions(typeof(T), out requiredKeys);
		}

		public static bool CheckPermissions(Type type, out PermissionKey[] requiredKeys)
		{
			// Set before any check so callers always receive an array; it stays empty when the
			// type has no attributes.
			requiredKeys = new PermissionKey[0];
			var userService = Mvx.IoCProvider.Resolve<IUserService>();

			var requiredPermissions = type
				.GetCustomAttributes(typeof(PermissionRequiredAttribute), false)
				.Select(p => p as PermissionRequiredAttribute)
				.ToList();

			// Unannotated types are allowed for everyone, even when no user is logged in.
			if (!requiredPermissions.Any())
				return true;

			var user = userService.LoggedInUser; 
			// With no logged-in user the permission list is empty, so every annotated type is
			// refused.
			var userPermissions = user?.Permissions ?? new List<Permission>();

			// Gives the caller all of the type's required keys, whether access is granted or not.
			requiredKeys = requiredPermissions.Select(a => a.PermissionKey).ToArray();
			var hasPermission = false;
			// Attributes are alternatives, and the first one satisfied ends the loop. Example:
			// attributes (A, Update) and (B, View) pass for a user holding only B with View.
			foreach (var attribute in requiredPermissions)
			{
				// Uses the first user permission with this key and ignores any later duplicates.
				var requiredPermission = userPermissions.FirstOrDefault(p => p.PermissionKey == attribute.PermissionKey);
				if (requiredPermission != null)
				{
					hasPermission = ContainsPermissionType(requiredPermission, attribute.PermissionTypes);
					if (hasPermission)
						break;
				}
			}

			return hasPermission;
		}

		/// <summary>
		/// Defaults to View. Returns false when there is no user, no permission list, or no
		/// permission for the key.
		/// </summary>
		public static bool HasPermission(PermissionKey permissionKey,
			PermissionType permissionType = PermissionType.View)
		{
			var user = Mvx.IoCProvider.Resolve<IUserService>().LoggedInUser;
			var permission = user?.Permissions?.FirstOrDefault(p => p.PermissionKey == permissionKey);
			return permission != null && HasPermissionType(permission, permissionType);
		}

		static bool ContainsPermissionType(Permission requiredPermission, PermissionType[] permissionTypes)
		{
			// An attribute with no permission types never matches, since Any over an empty array
			// is false.
			return permissionTypes.Any(type => HasPermissionType(requiredPermission, type));
		}

		static bool HasPermissionType(Permission permission, PermissionType requiredPermissionType)
		{
			// Create, Update and Delete each also require View, e.g. Create true with View false
			// fails. Unlisted enum values return false.
			switch (requiredPermissionType)
			{
				case PermissionType.View: return permission.View;
				case PermissionType.Create: return permission.View && permission.Create;
				case PermissionType.Update: return permission.View && permission.Update;
				case PermissionType.Delete: return permission.View && permission.Delete;
				default: return false;
			}
		}
	}
}
