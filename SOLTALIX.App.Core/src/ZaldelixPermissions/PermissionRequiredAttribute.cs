using System;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core.ZaldelixPermissions
{
	/// <summary>
	/// Used to check permissions, so users can only acces the right content. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PermissionRequiredAttribute : Attribute
	{
		/// <summary>
		/// With no permission types given, the attribute can never be satisfied, because the type
		/// check needs at least one to match.
		/// </summary>
		public PermissionRequiredAttribute(PermissionKey permissionKey, params PermissionType[] permissionTypes)
		{
			PermissionKey = permissionKey;
			PermissionTypes = permissionTypes;
		}

		public PermissionKey PermissionKey { get; }
		public PermissionType[] PermissionTypes { get; }
	}
}
