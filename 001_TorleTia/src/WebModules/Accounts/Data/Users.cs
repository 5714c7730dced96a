/*
 * Reads and writes user accounts through stored procedures run by the inherited DbObject helpers,
 * which open a connection for each call. DbObject passes each parameter without its @ and copies
 * output values back into the caller's array, so a method reads its result from its own parameter
 * afterwards. Single numbers come back through Output parameters, lists as DataSets the caller
 * keeps, and one account as a UserDetails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Accounts.Data
{
	#region UserDetails
	/// <summary>
	/// One user row. UserID is -1 when GetDetails found nothing.
	/// </summary>
	public class UserDetails
	{
		public int UserID;
		public string UserName;
		public string Password;
		public string EmailAddress;
	}
	#endregion

	#region Users
	/// <summary>
	/// User data access through stored procedures.
	/// </summary>
	public class Users : DbObject
	{
		/// <summary>
		/// The DbObject base constructor reads the ConnectionString app setting, which every call
		/// below uses.
		/// </summary>
		public Users()
		{}

		public int Create(string userName, string password, string emailAddress)
		{
			int rowsAffected;
			// DbObject cuts strings longer than their size: a 60-character user name reaches the
			// procedure as its first 50 characters.
			SqlParameter[] prams = {
						new SqlParameter("@UserName", SqlDbType.NVarChar, 50),
						new SqlParameter("@Password", SqlDbType.NVarChar, 50),
						new SqlParameter("@EmailAddress", SqlDbType.NVarChar, 100),
						new SqlParameter("@UserID", SqlDbType.Int, 4) };
			prams[0].Value = userName;
			prams[1].Value = password;
			prams[2].Value = emailAddress;
			// The procedure sets -100 when the name or the address is taken.
			prams[3].Direction = ParameterDirection.Output;

			RunProcedure("up_Accounts_CreateUser", prams, out rowsAffected);
			// Reads the value DbObject copied back; the unboxing cast needs an int there, and
			// DBNull would throw.
			return (int)prams[3].Value;
		}

		public bool Update(int userID, string userName, string password, string emailAddress)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@UserID", SqlDbType.Int, 4),
						new SqlParameter("@UserName", SqlDbType.NVarChar, 50),
						new SqlParameter("@Password", SqlDbType.NVarChar, 50),
						new SqlParameter("@EmailAddress", SqlDbType.NVarChar, 100) };
			prams[0].Value = userID;
			prams[1].Value = userName;
			prams[2].Value = password;
			prams[3].Value = emailAddress;

			RunProcedure("up_Accounts_UpdateUser", prams, out rowsAffected);
			// Exactly one changed row gives true; zero or any other count gives false.
			return (rowsAffected == 1);
		}

		public UserDetails GetDetails(int userID)
		{
			SqlParameter[] prams = { new SqlParameter("@UserID", SqlDbType.Int, 4) };
			prams[0].Value = userID;

			// The DataSet is disposed on return; the UserDetails keeps only copied values.
			using (DataSet ds = RunProcedure("up_Accounts_GetUserDetails", prams, "Users"))
			{
				UserDetails details = new UserDetails();
				details.UserID = -1;
				// No row leaves UserID at -1 and the strings null; ToString below turns a DBNull
				// column into an empty string.
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					details.UserID = (int)row["UserID"];
					details.UserName = row["UserName"].ToString();
					details.Password = row["Password"].ToString();
					details.EmailAddress = row["EmailAddress"].ToString();
				}
				return details;
			}
		}

		/// <summary>
		/// The user's ID when the password is right, else -1.
		/// </summary>
		public int ValidateLogin(string userName, string password)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@UserName", SqlDbType.NVarChar, 50),
						new SqlParameter("@Password", SqlDbType.NVarChar, 50),
						new SqlParameter("@UserID", SqlDbType.Int, 4) };
			prams[0].Value = userName;
			prams[1].Value = password;
			prams[2].Direction = ParameterDirection.Output;

			RunProcedure("up_Accounts_ValidateLogin", prams, out rowsAffected);
			// SitePrincipal.ValidateLogin treats -1 as a failed login and builds a principal for
			// any other value.
			return (int)prams[2].Value;
		}

		/// <summary>
		/// The ID of the named user, or -1.
		/// </summary>
		public int GetUserID(string userName)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@UserName", SqlDbType.NVarChar, 50),
						new SqlParameter("@UserID", SqlDbType.Int, 4) };
			prams[0].Value = userName;
			prams[1].Direction = ParameterDirection.Output;

			RunProcedure("up_Accounts_GetUserID", prams, out rowsAffected);
			// SitePrincipal uses this ID for its SiteIdentity and for GetPermissions.
			return (int)prams[1].Value;
		}

		public DataSet GetPermissions(int userID)
		{
			SqlParameter[] prams = { new SqlParameter("@UserID", SqlDbType.Int, 4) };
			prams[0].Value = userID;

			// The caller owns the returned DataSet; SitePrincipal casts its PermissionID column to
			// int.
			return RunProcedure("up_Accounts_GetPermissions", prams, "Permissions");
		}

		public DataSet GetUsers(string userName)
		{
			SqlParameter[] prams = { new SqlParameter("@UserName", SqlDbType.NVarChar, 50) };
			prams[0].Value = userName;

			return RunProcedure("up_Accounts_GetUsers", prams, "Users");
		}

		public DataSet GetEmail(string emailAddress)
		{
			SqlParameter[] prams = { new SqlParameter("@EmailAddress", SqlDbType.NVarChar, 100) };
			prams[0].Value = emailAddress;

			return RunProcedure("up_Accounts_GetEmail", prams, "Users");
		}
	}
	#endregion
}
