/*
 * Describes an operator account and answers permission questions from the lists it carries.
 * Operator number 6 (NORLETO_ADMIN_OPERATOR_ID) is granted every module, monitor and panel
 * permission. Other operators are checked against ModulePermissions, which is indexed by module
 * value, and against the monitor and panel command lists. The Has and Can methods catch any
 * exception and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.Entities
{
	public class User
	{
		public const int NORLETO_ADMIN_OPERATOR_ID = 6;

		public int OperatorNumber { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }
		public string Name { get; set; }
		public int Language { get; set; }
		public string EmailAddress { get; set; }
		public string Security1 { get; set; }
		public List<AccessType> ModulePermissions { get; set; }
		public List<MonitorCommand> MonitorPermissions { get; set; }
		public List<PanelCommand> PanelCommandPermissions { get; set; }
		/// <summary>
		/// IsAuthenticated is serialized with the user; AppCache.LoadAuthStatus resets it to false
		/// after restoring.
		/// </summary>
		public bool IsAuthenticated { get; set; }

		public User()
		{
		}

		#region Security Methods

		public AccessType GetModuleAccessPermission(DatabaseModule module)
		{
			var access = AccessType.NoAccess;

			if (this.OperatorNumber == NORLETO_ADMIN_OPERATOR_ID)
				access = AccessType.ReadWrite;
			else if (ModulePermissions != null)
			{
				var moduleCount = ModulePermissions.Count();
				// Module values are 1-based positions in ModulePermissions: e.g. module 3 with
				// five entries reads index 2, and a value above the count leaves NoAccess.
				if (moduleCount > 0 && (int)module <= moduleCount)
				{
					access = ModulePermissions[((int) module) - 1];
				}
			}
			return access;
		}

		/// <summary>
		/// Returns true if user has any access to module
		/// </summary>
		public bool HasAccessToModule(DatabaseModule module)
		{
			var result = false;
			try
			{
				result = this.OperatorNumber == NORLETO_ADMIN_OPERATOR_ID
					|| GetModuleAccessPermission(module) != AccessType.NoAccess;
			}
			catch { }
			return result;
		}

		/// <summary>
		/// True if user has read-only access for module
		/// </summary>
		public bool CanReadModuleOnly(DatabaseModule module)
		{
			var result = false;
			try
			{
				// The admin is excluded here because its access is read-write, not read-only.
				result = this.OperatorNumber != NORLETO_ADMIN_OPERATOR_ID
				 && GetModuleAccessPermission(module) == AccessType.ReadOnly;
			}
			catch { }
			return result;
		}

		/// <summary>
		/// True if user has read-write access for module
		/// </summary>
		public bool CanReadWriteModule(DatabaseModule module)
		{
			var result = false;
			try
			{
				result = this.OperatorNumber == NORLETO_ADMIN_OPERATOR_ID
				 || GetModuleAccessPermission(module) == AccessType.ReadWrite;
			}
			catch { }
			return result;
		}

		/// <summary>
		/// Determine if user has permission for the monitor command
		/// </summary>
		public bool HasMonitorPermission(MonitorCommand cmd)
		{
			var result = false;
			try
			{
				// A null MonitorPermissions throws here, and the catch turns that into false.
				result = OperatorNumber == NORLETO_ADMIN_OPERATOR_ID
					|| MonitorPermissions.Exists(c => c == cmd);
			}
			catch { }
			return result;
		}

		/// <summary>
		/// Determine if user has permission for the panel command
		/// </summary>
		public bool HasPanelCommandPermission(PanelCommand cmd)
		{
			var result = false;
			try
			{
				result = OperatorNumber == NORLETO_ADMIN_OPERATOR_ID
					|| PanelCommandPermissions.Exists(c => c == cmd);
			}
			catch { }
			return result;
		}

		#endregion
	}
}
