using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region ForumDetails
	/// <summary>
	/// A flat holder for one forum row. ForumID is -1 when GetDetails found nothing.
	/// </summary>
	public class ForumDetails
	{
		public int ForumID;
		public int CategoryID;
		public string Name;
		public string Description;
		public int Position;
		public int Topics;
		/// <summary>
		/// Topics and replies together.
		/// </summary>
		public int Posts;
	}
	#endregion

	#region Forums
	/// <summary>
	/// Forum data access. Every operation calls a stored procedure through the DbObject helpers and
	/// adds no SQL of its own.
	/// </summary>
	public class Forums : DbObject
	{
		#region Constructors
		public Forums()
		{}
		#endregion

		#region GetForums
		public DataSet GetForums(int categoryID)
		{
			SqlParameter[] prams = { new SqlParameter("@CategoryID", SqlDbType.Int, 4) };
			prams[0].Value = categoryID;

			// The category's forums, ordered by Position.
			return RunProcedure("up_Forums_GetForums", prams, "Forums");
		}
		#endregion

		#region GetForumBiz
		public DataSet GetForumBiz(int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@TopNum", SqlDbType.Int, 4) };
			prams[0].Value = topNum;

			// The topNum busiest forums (most posts) first.
			return RunProcedure("up_Forums_GetForumBiz", prams, "Forums");
		}
		#endregion

		#region GetDetails
		public ForumDetails GetDetails(int forumID)
		{
			SqlParameter[] prams = { new SqlParameter("@ForumID", SqlDbType.Int, 4) };
			prams[0].Value = forumID;

			DataSet ds = RunProcedure("up_Forums_GetForumDetails", prams, "Forums");
			try
			{
				ForumDetails forum = new ForumDetails();
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					forum.ForumID = (int)row["ForumID"];
					forum.CategoryID = (int)row["CategoryID"];
					forum.Name = row["Name"].ToString();
					forum.Description = row["Description"].ToString();
					forum.Position = (int)row["Position"];
					forum.Topics = (int)row["Topics"];
					forum.Posts = (int)row["Posts"];
				}
				else
				{
					// -1 marks "not found" for callers.
					forum.ForumID = -1;
				}
				return forum;
			}
			finally
			{
				if (ds != null) { ds.Dispose(); }
			}
		}
		#endregion

		#region Add
		public int Add(int categoryID, string name, string description, int position)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@CategoryID", SqlDbType.Int, 4),
								new SqlParameter("@Name", SqlDbType.NVarChar, 100),
								new SqlParameter("@Description", SqlDbType.NVarChar, 1000),
								new SqlParameter("@Position", SqlDbType.Int, 4),
								new SqlParameter("@ForumID", SqlDbType.Int, 4)
								};
			prams[0].Value = categoryID;
			prams[1].Value = name;
			prams[2].Value = description;
			prams[3].Value = position;
			// The procedure fills @ForumID with the new forum's id.
			prams[4].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_InsertForum", prams, out rowsAffected);

			return (int)prams[4].Value;
		}
		#endregion

		#region Update
		public bool Update(int forumID, string name, string description, int position)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@ForumID", SqlDbType.Int, 4),
						new SqlParameter("@Name", SqlDbType.NVarChar, 100),
						new SqlParameter("@Description", SqlDbType.NVarChar, 1000),
						new SqlParameter("@Position", SqlDbType.Int, 4) };
			prams[0].Value = forumID;
			prams[1].Value = name;
			prams[2].Value = description;
			prams[3].Value = position;

			RunProcedure("up_Forums_UpdateForum", prams, out rowsAffected);

			// Success means exactly one row changed.
			return (rowsAffected == 1);
		}
		#endregion

		#region Delete
		public bool Delete(int forumID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@ForumID", SqlDbType.Int, 4) };
			prams[0].Value = forumID;

			// The forum's topics and replies go with it.
			RunProcedure("up_Forums_DeleteForum", prams, out rowsAffected);

			return (rowsAffected == 1);
		}
		#endregion
	}
	#endregion
}
