using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.Accounts.Data;

namespace TorleTia.WebModules.Accounts.Business
{
	/// <summary>
	/// A user account.
	/// </summary>
	public sealed class User : BizObject
	{
		private int userID;
		private string userName;
		private string password;
		private string emailAddress;

		public User()
		{
			userID = -1;
		}

		public User(int existingUserID)
		{
			UserDetails details = new Users().GetDetails(existingUserID);
			userID = details.UserID;
			userName = details.UserName;
			password = details.Password;
			emailAddress = details.EmailAddress;
		}

		/// <summary>
		/// Insert a new user
		/// </summary>
		/// <returns>The new user ID, or -100 when the user name or the e-mail address is taken</returns>
		public int Create()
		{
			userID = new Users().Create(userName, password, emailAddress);
			return userID;
		}

		public bool Update()
		{
			return new Users().Update(userID, userName, password, emailAddress);
		}

		/// <summary>
		/// Users whose name contains the text (all users for an empty text)
		/// </summary>
		public DataSet GetUsers(string userName)
		{
			return new Users().GetUsers(userName);
		}

		/// <summary>
		/// Users whose e-mail address contains the text
		/// </summary>
		public DataSet GetEmail(string emailAddress)
		{
			return new Users().GetEmail(emailAddress);
		}

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		public string EmailAddress
		{
			get { return emailAddress; }
			set { emailAddress = value; }
		}
	}
}
