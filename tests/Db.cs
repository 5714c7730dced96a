using System.Configuration;
using System;
using MySqlConnector;
using TorleTia.WebModules.Accounts.Business;

namespace TorleTia.Tests
{
	/// <summary>
	/// Runs SQL of the tests' own (a permission given, a row looked up) on the test database.
	/// </summary>
	public static class Db
	{
		public static object Scalar(string sql, params object[] values)
		{
			using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
			{
				connection.Open();
				MySqlCommand command = new MySqlCommand(sql, connection);
				for (int i = 0; i < values.Length; i++)
				{
					command.Parameters.AddWithValue("@p" + i, values[i]);
				}
				return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// The value of a query, as an int.
		/// </summary>
		public static int Number(string sql, params object[] values)
		{
			return Convert.ToInt32(Scalar(sql, values));
		}

		/// <summary>
		/// A name that no other test run has used.
		/// </summary>
		public static string Unique(string prefix)
		{
			return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		/// <summary>
		/// Registers a new user with the password "secret" and the given permissions; returns its name.
		/// </summary>
		public static string NewUser(params int[] permissions)
		{
			return NewUser(Unique("u"), permissions);
		}

		/// <summary>
		/// Registers a new user of the given name, as NewUser does.
		/// </summary>
		public static string NewUser(string userName, params int[] permissions)
		{
			User user = new User();
			user.UserName = userName;
			user.Password = "secret";
			user.EmailAddress = user.UserName + "@example.com";
			user.Create();
			foreach (int permission in permissions)
			{
				Grant(user.UserName, permission);
			}
			return user.UserName;
		}

		/// <summary>
		/// Gives the named user a permission (no page grants them).
		/// </summary>
		public static void Grant(string userName, int permissionID)
		{
			Scalar("INSERT IGNORE INTO Permissions (UserID, PermissionID) SELECT UserID, @p1 FROM Users WHERE UserName = @p0", userName, permissionID);
		}
	}
}
