/*
 * Carries a fixed user ID and name for a signed-in user; Name returns the same value as UserName,
 * and the identity always reports Forms authentication and IsAuthenticated true.
 */
using System.Security.Principal;

namespace TorleTia.WebModules.Accounts.Business
{
	/// <summary>
	/// The identity of a signed-in user.
	/// </summary>
	public class SiteIdentity : IIdentity
	{
		private int userID;
		private string userName;

		public SiteIdentity(int userID, string userName)
		{
			this.userID = userID;
			this.userName = userName;
		}

		public int UserID
		{
			get { return userID; }
		}

		public string UserName
		{
			get { return userName; }
		}

		public string Name
		{
			get { return userName; }
		}

		public string AuthenticationType
		{
			get { return "Forms"; }
		}

		public bool IsAuthenticated
		{
			get { return true; }
		}
	}
}
