using System.Collections;
using System.Data;
using System.Security.Principal;
using TorleTia.WebModules.Accounts.Data;

namespace TorleTia.WebModules.Accounts.Business
{
	/// <summary>
	/// A signed-in user with the permissions stored for it.
	/// </summary>
	public class SitePrincipal : IPrincipal
	{
		private SiteIdentity identity;
		private ArrayList permissions = new ArrayList();

		/// <summary>
		/// Loads a user who is already signed in.
		/// </summary>
		public SitePrincipal(string userName)
		{
			Users users = new Users();
			int userID = users.GetUserID(userName);
			identity = new SiteIdentity(userID, userName);
			foreach (DataRow row in users.GetPermissions(userID).Tables[0].Rows)
			{
				permissions.Add((int)row["PermissionID"]);
			}
		}

		/// <summary>
		/// Returns the signed-in principal, or null for an unknown user or a wrong password.
		/// </summary>
		public static SitePrincipal ValidateLogin(string userName, string password)
		{
			if (new Users().ValidateLogin(userName, password) == -1)
			{
				return null;
			}
			return new SitePrincipal(userName);
		}

		public bool HasPermission(int permissionID)
		{
			return permissions.Contains(permissionID);
		}

		// No roles are configured: the pages ask HasPermission.
		public bool IsInRole(string role)
		{
			return false;
		}

		public IIdentity Identity
		{
			get { return identity; }
		}
	}
}
