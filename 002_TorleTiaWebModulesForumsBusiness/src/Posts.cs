/*
 * Pass-through layer over the data-access Posts class. Each method creates a new data-layer Posts
 * object and returns its DataSet directly, passing arguments and out counts through as given. The
 * class keeps no state, so one instance can serve any number of calls in any order.
 */
using TorleTia.WebModules.Forums.Business;
using System.Data;

namespace TorleTia.WebModules.Forums.Business
{
    public class Posts
    {
        /// <summary>
        /// Empty constructor. No setup is needed because each method builds its own data object.
        /// </summary>
        public Posts()
        { }

        public DataSet GetPostsByID(int postID)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetPostsByID(postID);
        }

        public DataSet GetRepliesByID(int postID)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetRepliesByID(postID);
        }

        public DataSet GetToplinePosts(int topNum)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetToplinePosts(topNum);
        }
        /// <summary>
        /// pageSize and pageIndex pass through unchecked. totalCount is assigned by the data-layer
        /// call, not here.
        /// </summary>
        public DataSet GetForumPostsByField(int fieldID, int pageSize, int pageIndex, out int totalCount)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetForumPostsByField(fieldID, pageSize, pageIndex, out totalCount);
        }

        public DataSet GetForumTec(int topNum)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetForumTec(topNum);
        }

        public DataSet GetUserByUserName(string userName)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetUserByUserName(userName);
        }

        public DataSet GetPostsStatus(int groupID, out int totalCount)
        {
            TorleTia.WebModules.Forums.Data.Posts posts = new TorleTia.WebModules.Forums.Data.Posts();
            return posts.GetPostsStatus(groupID, out totalCount);
        }
    }
}
