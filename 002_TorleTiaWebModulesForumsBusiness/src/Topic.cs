/*
 * Holds one forum topic loaded from the data-layer Topics class and writes it back through that
 * class. The constructors and LoadFromID(int) set topicID and then call the private LoadFromID,
 * which overwrites every field from the returned TopicDetails. Create, Update, Delete and
 * AddClickDown act on the current topicID, so the object must be loaded or created before these
 * calls mean anything. The Forum and Member properties build and load a new object on each read,
 * and replies are read through the data-layer Replies class and added through Reply.
 */
using TorleTia.WebModules.Business;
using System;
using System.Data;
using System.Web;
using TorleTia.WebModules.Forums.Data;

namespace TorleTia.WebModules.Forums.Business
{
    /// <summary>
    /// 论坛话题类
    /// </summary>
	public sealed class Topic : BizObject
	{
		#region Private properties

		private int forumID;
		private int topicID;
		private string subject;
		private string message;
		private DateTime addedDate;
		/// <summary>
		/// Count copied at load time. AddReply does not change it, so it keeps the value from the
		/// last load.
		/// </summary>
		private int replies;
		private int memberID;
		private int userID;
		private string memberIP;
		private bool isBest;
		private bool isTop;
        private int categoryID;
        /// <summary>
        /// Reset to -1, so -1 marks an object that was never loaded or has been deleted.
        /// </summary>
        private int click;
		#endregion 

		#region Constructors

		/// <summary>
		/// 创建新的话题
		/// </summary>
		public Topic()
		{
			// Set internal properties to their defaults
			ResetProperties();
		}

		/// <summary>
		/// 用现存的topicID创建新的topic
		/// </summary>
		public Topic(int existingTopicID)
		{
			topicID = existingTopicID;
			LoadFromID();
		}
		/// <summary>
		/// 用现存的topic创建新的topic
		/// </summary>
		public Topic(Topic existingTopic)
		{
			topicID = existingTopic.ID;
			LoadFromID();
		}

		#endregion 

		#region Private methods
        /// <summary>
		/// 从数据库中加载此类的属性
		/// </summary>
		private void LoadFromID()
		{
			TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
			TorleTia.WebModules.Forums.Data.TopicDetails topicDetails = topics.GetDetails(topicID);
			// The ID from the details replaces the requested one, so the object reports whatever
			// ID the data layer returns.
			topicID = topicDetails.TopicID;
			forumID = topicDetails.ForumID;
			subject = topicDetails.Subject;
			message = topicDetails.Message;
			addedDate = topicDetails.AddedDate;
			replies = topicDetails.Replies;
			memberID = topicDetails.MemberID;
			userID = topicDetails.UserID;
			memberIP = topicDetails.MemberIP;
			isBest = topicDetails.IsBest;
			isTop = topicDetails.IsTop;
            categoryID = topicDetails.CategoryID;
            click = topicDetails.Click;
		}
		#endregion 

		#region Public methods
        /// <summary>
        /// 加载话题
        /// </summary>
        /// <param name="existingTopicID">The existing topic ID</param>
		public int LoadFromID(int existingTopicID)
		{
			topicID = existingTopicID;
			LoadFromID();
			return topicID;
		}
		/// <summary>
        /// 为属性设置默认值
		/// </summary>
		private	 void ResetProperties()
		{
			// -1 IDs and empty strings mark a topic with no stored row; Delete also returns the
			// object to this state.
			topicID = -1;
			forumID = -1;
			subject = "";
			message = "";
			addedDate = new DateTime();
			replies = 0;
			memberID = -1;
			userID = -1;
			memberIP = "";
			isBest = false;
			isTop = false;  
            categoryID = -1;
            click = -1;
		}

		/// <summary>
		/// 插入新的话题
		/// </summary>
		public int Create(int topicForumID, string topicSubject, string topicMessage, int topicMemberID, bool isTop)
		{
			// 创建数据访问对象
			TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();

			// 添加新的话题id并得到它
			topicID = topics.Add(topicForumID, topicSubject, topicMessage, topicMemberID, HttpContext.Current.Request.UserHostAddress,isTop);

			// 用新的信息更新
			LoadFromID();

			// 返回新创建的话题ID
			return topicID;
		}

		/// <summary>
		/// 更新当前话题
		/// </summary>
		public bool Update(bool isbest,bool istop)
		{
			// 创建数据访问对象
			TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();

			// 更新话题信息
			return topics.Update(topicID, subject, message,isbest,istop);
		}

		/// <summary>
		/// 删除话题
		/// </summary>
		public bool Delete()
		{
			// Create an instance of the Topics Data Component
			TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();

			// delete the topic
			bool result = topics.Delete(topicID);

			// Reset the class properties
			ResetProperties();

			// Return the result of deleting the topic
			return result;
		}

        /// <summary>
        /// Sends the current topicID to the data layer and returns its result. The local click
        /// field stays as loaded, so the object must be reloaded to see the new count.
        /// </summary>
        public bool AddClickDown()
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new Topics();
            return topics.AddClickDown(this.topicID);
        }


		/// <summary>
		/// 获得回应
		/// </summary>
		public DataSet GetReplies()
		{
			TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();
			return replies.GetReplies(topicID);
		}

        public DataSet GetRepliesByPage(int pageNumber)
        {
            TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();
            // Page size is fixed at 20 rows. pageNumber passes through unchecked, so its base and
            // range follow the data layer.
            return replies.GetRepliesByPage(topicID, pageNumber, 20);
        }
		
		/// <summary>
		/// 创建新的回应
		/// </summary>
		public Reply AddReply(string replySubject, string replyMessage, int replyMemberID)
		{
			// Create the new Reply object
			Reply newReply = new Reply();
			// Insert the new Reply
			newReply.Create(this.forumID, this.topicID, replySubject, replyMessage, replyMemberID);
			// Return the new Reply
			return newReply;
		}
		#endregion 
		#region Public properties

		public int ForumID
		{
			get { return forumID; }
		}

		/// <summary>
		/// Each read constructs and loads a new Forum, so every read queries again; keep the result
		/// in a local when it is needed more than once.
		/// </summary>
		public Forum Forum
		{
			get { return new Forum(this.forumID); }
		}

		public int MemberID
		{
			get { return memberID; }
		}

		/// <summary>
		/// Like Forum: each read loads a new Member from memberID.
		/// </summary>
		public Member Member
		{
			get { return new Member(this.memberID); }
		}

		public int ID
		{
			get { return topicID; }
		}

		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		public DateTime AddedDate
		{
			get { return addedDate; }
		}

		public int Replies
		{
			get { return replies; }
		}
        
		public string MemberIP
		{
			get { return memberIP; }
		}
        public int UserID
        {
            get { return userID; }
        }
        public int CategoryID
        {
            get { return categoryID; }
        }
        /// <summary>
        /// IsBest and IsTop are read-only here. They change only through Update(isbest, istop),
        /// which takes the new values as arguments rather than from these fields.
        /// </summary>
        public bool IsBest
        {
            get { return isBest; }
        }
        public bool IsTop
        {
            get { return isTop; }
        }

        public int Click
        {
            get { return click; }
        }
		#endregion 
	}
}
