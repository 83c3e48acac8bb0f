/*
 * Exception for a failed permission check. Its Reason says whether the permission was missing from
 * the user info or present but not granted. Factory methods build the message from the permission
 * keys or type. The serialization constructor and GetObjectData keep Reason across serialization.
 */
using System;
using System.Runtime.Serialization;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Core.ZaldelixPermissions
{
	[Serializable]
	public class PermissionException : Exception
	{
		public PermissionException(NotGrantedReason reason, string message) :
			base(message)
		{
			Reason = reason;
		}

		public NotGrantedReason Reason { get; private set; }

		protected PermissionException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			// Reads the "Reason" entry written by GetObjectData and casts it back to the enum.
			Reason = (NotGrantedReason)info.GetInt32("Reason");
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			info.AddValue("Reason", Reason);
			base.GetObjectData(info, context);
		}

		public static PermissionException NotFound(params PermissionKey[] keys)
		{
			// Keys are joined with commas and no spaces, e.g. two keys give "A,B"; a call with no
			// keys leaves the list empty in the message.
			var strKeys = string.Join(",", keys);
			return new PermissionException(NotGrantedReason.NotFound,
				$"No permissions with keys {strKeys} found in user info");
		}

		public static PermissionException NotGranted(params PermissionKey[] keys)
		{
			var strKeys = string.Join(",", keys);
			return new PermissionException(NotGrantedReason.NotGranted,
				$"Permission not granted for any keys in ({strKeys})");
		}

		public static PermissionException NotGranted(PermissionType permissionType)
		{
			return new PermissionException(NotGrantedReason.NotGranted, $"Permission type {permissionType} not granted");
		}

		public enum NotGrantedReason
		{
			/// <summary>
			/// Reason is serialized as a numeric value, so these explicit values fix what each
			/// stored number means.
			/// </summary>
			NotFound = 0,
			NotGranted = 1
		}
	}
}
