using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region MemberDetails
	/// <summary>
	/// A flat holder for one member row. MemberID is -1 when GetDetails found nothing.
	/// </summary>
	public class MemberDetails
	{
		public int MemberID;
		public int UserID;
		public string MemberName;
		/// <summary>
		/// The e-mail address of the member's user account.
		/// </summary>
		public string Email;
		public bool ShowEmail;
		public string Signature;
		public DateTime AddedDate;
		public string Phone;
	}
	#endregion

	#region Members
	/// <summary>
	/// Forum member data access. Every operation calls a stored procedure through the DbObject
	/// helpers and adds no SQL of its own.
	/// </summary>
	public class Members : DbObject
	{
		#region Constructors
		public Members()
		{}
		#endregion

		#region GetMembers
		public DataSet GetMembers()
		{
			// The procedure takes no arguments.
			SqlParameter[] prams = {};

			return RunProcedure("up_Forums_GetMembers", prams, "Members");
		}
		#endregion

		#region GetDetails
		public MemberDetails GetDetails(int memberID)
		{
			SqlParameter[] prams = { new SqlParameter("@MemberID", SqlDbType.Int, 4) };
			prams[0].Value = memberID;

			DataSet ds = RunProcedure("up_Forums_GetMemberDetails", prams, "Members");
			try
			{
				MemberDetails member = new MemberDetails();
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					member.MemberID = (int)row["MemberID"];
					member.UserID = (int)row["UserID"];
					member.MemberName = row["MemberName"].ToString();
					member.Email = row["Email"].ToString();
					member.ShowEmail = Convert.ToBoolean(row["ShowEmail"]);
					member.Signature = row["Signature"].ToString();
					member.AddedDate = Convert.ToDateTime(row["AddedDate"]);
					member.Phone = row["Phone"].ToString();
				}
				else
				{
					// -1 marks "not found" for callers.
					member.MemberID = -1;
				}
				return member;
			}
			finally
			{
				if (ds != null) { ds.Dispose(); }
			}
		}
		#endregion

		#region GetMemberID
		public int GetMemberID(int userID)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@UserID", SqlDbType.Int, 4),
								new SqlParameter("@MemberID", SqlDbType.Int, 4)
								};
			prams[0].Value = userID;
			// The procedure fills @MemberID with the user's member id, or -1 when the user has
			// no member profile.
			prams[1].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_GetMemberID", prams, out rowsAffected);

			return (int)prams[1].Value;
		}
		#endregion

		#region Add
		public int Add(int userID, string memberName, bool showEmail, string phone, string signature)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@UserID", SqlDbType.Int, 4),
								new SqlParameter("@MemberName", SqlDbType.NVarChar, 50),
								new SqlParameter("@ShowEmail", SqlDbType.Bit),
								new SqlParameter("@Phone", SqlDbType.VarChar, 50),
								new SqlParameter("@Signature", SqlDbType.NVarChar, 500),
								new SqlParameter("@MemberID", SqlDbType.Int, 4)
								};
			prams[0].Value = userID;
			prams[1].Value = memberName;
			prams[2].Value = showEmail;
			prams[3].Value = phone;
			prams[4].Value = signature;
			// The procedure fills @MemberID with the new member's id, or with -1 when the member
			// name is taken or the user already has a member profile.
			prams[5].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_InsertMember", prams, out rowsAffected);

			return (int)prams[5].Value;
		}
		#endregion

		#region Update
		public bool Update(int memberID, string memberName, bool showEmail, string phone, string signature)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@MemberID", SqlDbType.Int, 4),
						new SqlParameter("@MemberName", SqlDbType.NVarChar, 50),
						new SqlParameter("@ShowEmail", SqlDbType.Bit),
						new SqlParameter("@Phone", SqlDbType.VarChar, 50),
						new SqlParameter("@Signature", SqlDbType.NVarChar, 500) };
			prams[0].Value = memberID;
			prams[1].Value = memberName;
			prams[2].Value = showEmail;
			prams[3].Value = phone;
			prams[4].Value = signature;

			RunProcedure("up_Forums_UpdateMember", prams, out rowsAffected);

			// False when no row changed, which includes a member name taken by another member.
			return (rowsAffected == 1);
		}
		#endregion

		#region Delete
		public bool Delete(int memberID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@MemberID", SqlDbType.Int, 4) };
			prams[0].Value = memberID;

			// The member's topics and replies stay, with an empty author.
			RunProcedure("up_Forums_DeleteMember", prams, out rowsAffected);

			return (rowsAffected == 1);
		}
		#endregion
	}
	#endregion
}
