/*
 * Reads and writes forum topics through stored procedures. Each method builds a fixed SqlParameter
 * array, fills it by position and passes it to the RunProcedure overloads inherited from DbObject.
 * List methods return a DataSet whose table is named "Topics" or "Authors". Paged methods also
 * mark a trailing @TotalCount parameter as Output and return a total through an out argument.
 * GetDetails copies the first result row into a TopicDetails holder. The write methods report
 * success from the affected-row count, or, for Add, return the new topic's ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region TopicDetails
	/// <summary>
	/// Value holder filled by GetDetails; a TopicID of -1 marks a lookup that found no row, and
	/// every other field then keeps its default (0, null, false or DateTime.MinValue).
	/// </summary>
	public class TopicDetails
	{
		public int CategoryID;
		public int ForumID;
		public int TopicID;
		public string Subject;
		public string Message;
		public DateTime AddedDate;
		/// <summary>
		/// Filled from the TopicReplies column, not from a column named Replies.
		/// </summary>
		public int Replies;
		public int MemberID;
		public int UserID;
		public string MemberIP;
		public string MemberName;
		public string Email;
		public bool ShowEmail;
		public bool IsBest;
		public bool IsTop;
		public int Click;
	}
	#endregion

	#region Topics
	/// <summary>
	/// Declares no fields of its own, so each call builds its parameters from scratch and shares
	/// nothing with other calls made on the same instance.
	/// </summary>
	public class Topics : DbObject
	{
		#region Constructors
		public Topics()
		{}
		#endregion

		#region GetTopics
		public DataSet GetTopics(int forumID)
		{
			// Values are assigned by array index below, so reordering or inserting parameters
			// needs matching changes to every index that follows.
			SqlParameter[] prams = { new SqlParameter("@ForumID", SqlDbType.Int, 4) };
			prams[0].Value = forumID;

			return RunProcedure("up_Forums_GetTopics", prams, "Topics");
		}

		public DataSet GetTopics(int forumID, int pageNumber, out int totalCount)
		{
			SqlParameter[] prams = {new SqlParameter("@ForumID", SqlDbType.Int, 4),
				new SqlParameter("@PageNumber", SqlDbType.Int, 4),
				new SqlParameter("@TotalCount", SqlDbType.Int, 4)};
			prams[0].Value = forumID;
			prams[1].Value = pageNumber;
			// Only the direction is set here; the caller receives the total through the out
			// totalCount argument of the RunProcedure overload.
			prams[2].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_GetTopicsByPage", prams, "Topics", out totalCount);
		}

		public DataSet GetTopicsByField(int fieldID, int pageNumber, out int totalCount)
		{
			SqlParameter[] prams = {
						new SqlParameter("@FieldID", SqlDbType.Int, 4),
						new SqlParameter("@PageNumber", SqlDbType.Int, 4),
						new SqlParameter("@TotalCount", SqlDbType.Int, 4)
						};

			prams[0].Value = fieldID;
			prams[1].Value = pageNumber;
			prams[2].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_GetTopicsByField", prams, "Topics", out totalCount);
		}
		#endregion

		#region GetToplineTopics
		public DataSet GetToplineTopics(int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@TopNum", SqlDbType.Int, 4) };
			prams[0].Value = topNum;

			return RunProcedure("up_Forums_GetToplineTopics", prams, "Topics");
		}
		#endregion

		#region GetToplineAuthors
		public DataSet GetToplineAuthors(int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@TopNum", SqlDbType.Int, 4) };
			prams[0].Value = topNum;

			return RunProcedure("up_Forums_GetToplineAuthors", prams, "Authors");
		}
		#endregion

		#region SearchTopics
		public DataSet SearchTopics(int forumID, string searchKey, int pageNumber, out int totalCount)
		{
			// @SearchKey has a declared size of 20, so a longer search key is cut to its first 20
			// characters when sent.
			SqlParameter[] prams = {
						new SqlParameter("@ForumID", SqlDbType.Int, 4),
						new SqlParameter("@SearchKey", SqlDbType.NVarChar, 20),
						new SqlParameter("@PageNumber", SqlDbType.Int, 4),
						new SqlParameter("@TotalCount", SqlDbType.Int, 4)
						};

			prams[0].Value = forumID;
			prams[1].Value = searchKey;
			prams[2].Value = pageNumber;
			prams[3].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_SearchTopics", prams, "Topics", out totalCount);
		}
		#endregion

		#region GetBestTopicsByPage
		public DataSet GetBestTopicsByPage(int forumID, int pageNumber, out int totalCount)
		{
			SqlParameter[] prams = {
					new SqlParameter("@ForumID", SqlDbType.Int, 4),
					new SqlParameter("@PageNumber", SqlDbType.Int, 4),
					new SqlParameter("@TotalCount", SqlDbType.Int, 4) };

			prams[0].Value = forumID;
			prams[1].Value = pageNumber;
			prams[2].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_GetBestTopicsByPage", prams, "Topics", out totalCount);
		}
		#endregion

		#region GetBestTopics
		public DataSet GetBestTopics(int forumID, int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@ForumID", SqlDbType.Int, 4), new SqlParameter("@TopNum", SqlDbType.Int, 4) };

			prams[0].Value = forumID;
			prams[1].Value = topNum;

			return RunProcedure("up_Forums_GetBestTopics", prams, "Topics");
		}
		#endregion

		#region GetDetails
		public TopicDetails GetDetails(int topicID)
		{
			SqlParameter[] prams = { new SqlParameter("@TopicID", SqlDbType.Int, 4) };
			prams[0].Value = topicID;

			DataSet ds = RunProcedure("up_Forums_GetTopicDetails", prams, "Topics");
			try
			{
				TopicDetails Topic = new TopicDetails();
				// A missing topic still yields an object rather than null, so callers test TopicID
				// == -1; for example, a topic ID with no row gives TopicID -1, Subject null and
				// Replies 0.
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					// The direct (int) casts require these columns to hold non-null ints, while
					// strings go through ToString and AddedDate and the bit flags go through
					// Convert.
					Topic.CategoryID = (int)row["CategoryID"];
					Topic.ForumID = (int)row["ForumID"];
					Topic.TopicID = (int)row["TopicID"];
					Topic.Subject = row["Subject"].ToString();
					Topic.Message = row["Message"].ToString();
					Topic.AddedDate = Convert.ToDateTime(row["AddedDate"]);
					Topic.Replies = (int)row["TopicReplies"];
					Topic.MemberID = (int)row["MemberID"];
					Topic.UserID = (int)row["UserID"];
					Topic.MemberIP = row["MemberIP"].ToString();
					Topic.MemberName = row["MemberName"].ToString();
					Topic.Email = row["Email"].ToString();
					Topic.ShowEmail = Convert.ToBoolean(row["ShowEmail"]);
					Topic.IsBest = Convert.ToBoolean(row["IsBest"]);
					Topic.IsTop = Convert.ToBoolean(row["IsTop"]);
					Topic.Click = (int)row["Click"];
				}
				else
				{
					Topic.TopicID = -1;
				}
				return Topic;
			}
			finally
			{
				// The returned TopicDetails holds its own copies of the values, so it stays usable
				// after the DataSet is disposed.
				if (ds != null) { ds.Dispose(); }
			}
		}

		public DataRow GetDetailsRow(int topicID)
		{
			SqlParameter[] prams = { new SqlParameter("@TopicID", SqlDbType.Int, 4) };
			prams[0].Value = topicID;

            DataSet ds = RunProcedure("up_Forums_GetTopicDetails", prams, "Topics");
			try
			{
				// Unlike GetDetails there is no empty check: when no row matches, Rows[0] throws
				// IndexOutOfRangeException, and the finally block still disposes the DataSet.
				DataRow row = ds.Tables[0].Rows[0];
				return row;
			}
			finally
			{
				if (ds != null) { ds.Dispose(); }
			}
		}
		#endregion

		#region Add
		public int Add(int forumID, string subject, string message, int memberID, string memberIP, bool isTop)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@ForumID", SqlDbType.Int, 4),
								new SqlParameter("@Subject", SqlDbType.NVarChar, 1000),
								new SqlParameter("@Message", SqlDbType.NVarChar, 4000),
								new SqlParameter("@MemberID", SqlDbType.Int, 4),
								new SqlParameter("@MemberIP", SqlDbType.VarChar, 45),
								new SqlParameter("@IsTop", SqlDbType.Bit),
								new SqlParameter("@TopicID", SqlDbType.Int, 4)
								};
			prams[0].Value = forumID;
			// Subject and IP are trimmed at both ends but message only at the end, which keeps its
			// leading indentation; a null subject, message or IP throws here before the procedure
			// runs.
			prams[1].Value = subject.Trim();
			prams[2].Value = message.TrimEnd();
			prams[3].Value = memberID;
			prams[4].Value = memberIP.Trim();
			prams[5].Value = isTop;
			prams[6].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_InsertTopic", prams, out rowsAffected);

			// The new topic ID is read from the output parameter after the call, so the result
			// depends on the procedure assigning @TopicID.
			return (int)prams[6].Value;
		}
		#endregion

		#region AddClickDown
		public bool AddClickDown(int topicID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@TopicID", SqlDbType.Int, 4) };
			prams[0].Value = topicID;

			RunProcedure("up_Forums_AddClickDown", prams, out rowsAffected);

			// True only when exactly one row changed; an unknown ID (0 rows) or several rows both
			// give false.
			return (rowsAffected == 1);
		}
		#endregion

		#region Update
		public bool Update(int topicID, string subject, string message, bool isbest, bool istop)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@TopicID", SqlDbType.Int, 4),
						new SqlParameter("@Subject", SqlDbType.NVarChar, 1000),
						new SqlParameter("@Message", SqlDbType.NVarChar, 4000),
						new SqlParameter("@IsBest", SqlDbType.Bit),
						new SqlParameter("@IsTop", SqlDbType.Bit) };
			prams[0].Value = topicID;
			prams[1].Value = subject.Trim();
			// Unlike Add, message is trimmed at both ends, so an edited topic loses leading
			// whitespace that the original post kept.
			prams[2].Value = message.Trim();
			prams[3].Value = isbest;
			prams[4].Value = istop;

			RunProcedure("up_Forums_UpdateTopic", prams, out rowsAffected);

			return (rowsAffected == 1);
		}
		#endregion

		#region Delete
		public bool Delete(int topicID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@TopicID", SqlDbType.Int, 4) };
			prams[0].Value = topicID;

			RunProcedure("up_Forums_DeleteTopic", prams, out rowsAffected);

			// As with Update and AddClickDown, only an affected-row count of exactly 1 counts as
			// success.
			return (rowsAffected == 1);
		}
		#endregion

		#region GetTopicStatus
		public DataSet GetTopicStatus(int forumID, out int totalCount)
		{
			SqlParameter[] prams = {
						new SqlParameter("@ForumID", SqlDbType.Int, 4),
						new SqlParameter("@TotalCount", SqlDbType.Int, 4)
						};

			prams[0].Value = forumID;
			prams[1].Direction = ParameterDirection.Output;

			// No page number is sent, so @TotalCount is the only output and comes back alongside
			// the whole result set.
			return RunProcedure("up_Forums_GetTopicStatus", prams, "Topics", out totalCount);
		}
		#endregion
	}
	#endregion
}
