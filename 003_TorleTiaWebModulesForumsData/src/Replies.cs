using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region ReplyDetails
	/// <summary>
	/// A flat holder for one reply row. ReplyID is -1 when GetDetails found nothing.
	/// </summary>
	public class ReplyDetails
	{
		public int ReplyID;
		public int TopicID;
		public int ForumID;
		public string Subject;
		public string Message;
		public DateTime AddedDate;
		public int MemberID;
		public string MemberIP;
	}
	#endregion

	#region Replies
	/// <summary>
	/// Reply data access. Every operation calls a stored procedure through the DbObject helpers and
	/// adds no SQL of its own.
	/// </summary>
	public class Replies : DbObject
	{
		#region Constructors
		public Replies()
		{}
		#endregion

		#region GetReplies
		public DataSet GetReplies(int topicID)
		{
			SqlParameter[] prams = { new SqlParameter("@TopicID", SqlDbType.Int, 4) };
			prams[0].Value = topicID;

			// Every reply of the topic, oldest first, with its author's fields.
			return RunProcedure("up_Forums_GetReplies", prams, "Replies");
		}

		public DataSet GetRepliesByPage(int topicID, int pageNumber, int pageSize)
		{
			SqlParameter[] prams = {
						new SqlParameter("@TopicID", SqlDbType.Int, 4),
						new SqlParameter("@PageNumber", SqlDbType.Int, 4),
						new SqlParameter("@PageSize", SqlDbType.Int, 4)
						};
			prams[0].Value = topicID;
			// Page numbers start at 1.
			prams[1].Value = pageNumber;
			prams[2].Value = pageSize;

			return RunProcedure("up_Forums_GetRepliesByPage", prams, "Replies");
		}
		#endregion

		#region GetDetails
		public ReplyDetails GetDetails(int replyID)
		{
			SqlParameter[] prams = { new SqlParameter("@ReplyID", SqlDbType.Int, 4) };
			prams[0].Value = replyID;

			DataSet ds = RunProcedure("up_Forums_GetReplyDetails", prams, "Replies");
			try
			{
				ReplyDetails reply = new ReplyDetails();
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					reply.ReplyID = (int)row["ReplyID"];
					reply.TopicID = (int)row["TopicID"];
					reply.ForumID = (int)row["ForumID"];
					reply.Subject = row["Subject"].ToString();
					reply.Message = row["Message"].ToString();
					reply.AddedDate = Convert.ToDateTime(row["AddedDate"]);
					reply.MemberID = (int)row["MemberID"];
					reply.MemberIP = row["MemberIP"].ToString();
				}
				else
				{
					// -1 marks "not found" for callers.
					reply.ReplyID = -1;
				}
				return reply;
			}
			finally
			{
				if (ds != null) { ds.Dispose(); }
			}
		}
		#endregion

		#region Add
		public int Add(int forumID, int topicID, string subject, string message, int memberID, string memberIP)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@ForumID", SqlDbType.Int, 4),
								new SqlParameter("@TopicID", SqlDbType.Int, 4),
								new SqlParameter("@Subject", SqlDbType.NVarChar, 1000),
								new SqlParameter("@Message", SqlDbType.NVarChar, 4000),
								new SqlParameter("@MemberID", SqlDbType.Int, 4),
								new SqlParameter("@MemberIP", SqlDbType.VarChar, 45),
								new SqlParameter("@ReplyID", SqlDbType.Int, 4)
								};
			prams[0].Value = forumID;
			prams[1].Value = topicID;
			// As in Topics.Add: the subject is trimmed on both ends, the message only at the end.
			prams[2].Value = subject.Trim();
			prams[3].Value = message.TrimEnd();
			prams[4].Value = memberID;
			prams[5].Value = memberIP.Trim();
			// The procedure fills @ReplyID with the new reply's id.
			prams[6].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_InsertReply", prams, out rowsAffected);

			return (int)prams[6].Value;
		}
		#endregion

		#region Update
		public bool Update(int replyID, string subject, string message)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@ReplyID", SqlDbType.Int, 4),
						new SqlParameter("@Subject", SqlDbType.NVarChar, 1000),
						new SqlParameter("@Message", SqlDbType.NVarChar, 4000) };
			prams[0].Value = replyID;
			prams[1].Value = subject.Trim();
			prams[2].Value = message.Trim();

			RunProcedure("up_Forums_UpdateReply", prams, out rowsAffected);

			// Success means exactly one row changed.
			return (rowsAffected == 1);
		}
		#endregion

		#region Delete
		public bool Delete(int replyID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@ReplyID", SqlDbType.Int, 4) };
			prams[0].Value = replyID;

			RunProcedure("up_Forums_DeleteReply", prams, out rowsAffected);

			return (rowsAffected == 1);
		}
		#endregion
	}
	#endregion
}
