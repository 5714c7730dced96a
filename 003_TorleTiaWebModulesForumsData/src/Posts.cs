using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region Posts
	/// <summary>
	/// Post data access across forums: a post is a topic or a reply. Every operation calls a stored
	/// procedure through the DbObject helpers and adds no SQL of its own.
	/// </summary>
	public class Posts : DbObject
	{
		#region Constructors
		public Posts()
		{}
		#endregion

		#region GetPostsByID
		public DataSet GetPostsByID(int postID)
		{
			SqlParameter[] prams = { new SqlParameter("@PostID", SqlDbType.Int, 4) };
			prams[0].Value = postID;

			// The topic postID with its author's fields: no row when it does not exist.
			return RunProcedure("up_Forums_GetPostsByID", prams, "Posts");
		}
		#endregion

		#region GetRepliesByID
		public DataSet GetRepliesByID(int postID)
		{
			SqlParameter[] prams = { new SqlParameter("@PostID", SqlDbType.Int, 4) };
			prams[0].Value = postID;

			// The replies of the topic postID, oldest first.
			return RunProcedure("up_Forums_GetRepliesByID", prams, "Replies");
		}
		#endregion

		#region GetToplinePosts
		public DataSet GetToplinePosts(int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@TopNum", SqlDbType.Int, 4) };
			prams[0].Value = topNum;

			// The topNum newest posts, topics and replies together (ReplyID is 0 on a topic's
			// row).
			return RunProcedure("up_Forums_GetToplinePosts", prams, "Posts");
		}
		#endregion

		#region GetForumPostsByField
		public DataSet GetForumPostsByField(int fieldID, int pageSize, int pageIndex, out int totalCount)
		{
			SqlParameter[] prams = {
						new SqlParameter("@FieldID", SqlDbType.Int, 4),
						new SqlParameter("@PageSize", SqlDbType.Int, 4),
						new SqlParameter("@PageIndex", SqlDbType.Int, 4),
						new SqlParameter("@TotalCount", SqlDbType.Int, 4)
						};
			// As in Topics.GetTopicsByField: the topics of the category fieldID. Pages are
			// pageSize topics long and pageIndex starts at 1.
			prams[0].Value = fieldID;
			prams[1].Value = pageSize;
			prams[2].Value = pageIndex;
			prams[3].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_GetForumPostsByField", prams, "Posts", out totalCount);
		}
		#endregion

		#region GetForumTec
		public DataSet GetForumTec(int topNum)
		{
			SqlParameter[] prams = { new SqlParameter("@TopNum", SqlDbType.Int, 4) };
			prams[0].Value = topNum;

			// The topNum most read topics (highest Click) first.
			return RunProcedure("up_Forums_GetForumTec", prams, "Posts");
		}
		#endregion

		#region GetUserByUserName
		public DataSet GetUserByUserName(string userName)
		{
			SqlParameter[] prams = { new SqlParameter("@UserName", SqlDbType.NVarChar, 50) };
			prams[0].Value = userName;

			// One row for the user, with the member fields (MemberID -1 when the user has no
			// member profile). No row for an unknown user name.
			return RunProcedure("up_Forums_GetUserByUserName", prams, "Users");
		}
		#endregion

		#region GetPostsStatus
		public DataSet GetPostsStatus(int groupID, out int totalCount)
		{
			SqlParameter[] prams = {
						new SqlParameter("@GroupID", SqlDbType.Int, 4),
						new SqlParameter("@TotalCount", SqlDbType.Int, 4)
						};

			// The forums of the category groupID with their topic and post counts. The number of
			// posts in them all comes back through totalCount.
			prams[0].Value = groupID;
			prams[1].Direction = ParameterDirection.Output;

			return RunProcedure("up_Forums_GetPostsStatus", prams, "Forums", out totalCount);
		}
		#endregion
	}
	#endregion
}
