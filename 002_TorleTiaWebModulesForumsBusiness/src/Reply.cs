using TorleTia.WebModules.Business;
using System;
using System.Web;

namespace TorleTia.WebModules.Forums.Business
{
    /// <summary>
    /// 论坛回复
    /// </summary>
    public sealed class Reply : BizObject
    {
        #region Private properties

        private int replyID;
        private int topicID;
        /// <summary>
        /// Create takes the forum and topic IDs separately. Topic.AddReply passes the topic's own
        /// forum, which keeps the two consistent.
        /// </summary>
        private int forumID;
        private string subject;
        private string message;
        private DateTime addedDate;
        private int memberID;
        /// <summary>
        /// Create fills this from HttpContext.Current.Request.UserHostAddress, so Create needs an
        /// active web request. Outside one, HttpContext.Current is null and Create throws.
        /// </summary>
        private string memberIP;

        #endregion 

        #region Constructors

        /// <summary>
        /// Create a new Reply object
        /// </summary>
        public Reply()
        {
            // Set internal properties to their defaults
            ResetProperties();
        }

        /// <summary>
        /// Create a new Reply object using the existing replyID
        /// </summary>
        public Reply(int existingReplyID)
        {
            // Loads at once, so each construction is a database read.
            replyID = existingReplyID;
            LoadFromID();
        }
        /// <summary>
        /// Create a new Reply object using an existing Reply
        /// </summary>
        public Reply(Reply existingReply)
        {
            // Only the ID is copied. The fields are reread, so unsaved edits are lost.
            this.replyID = existingReply.ID;
            LoadFromID();
        }
        #endregion 

        #region Private methods
        /// <summary>
        /// Loads the properties of the current object from the database
        /// </summary>
        private void LoadFromID()
        {
            // Create the Replys Data Component
            TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();

            // Copy the result from the Data Component to our properties
            TorleTia.WebModules.Forums.Data.ReplyDetails replyDetails = replies.GetDetails(replyID);
            // The ID comes back from the loaded details instead of staying as passed in.
            this.replyID = replyDetails.ReplyID;
            this.topicID = replyDetails.TopicID;
            this.forumID = replyDetails.ForumID;
            this.subject = replyDetails.Subject;
            this.message = replyDetails.Message;
            this.addedDate = replyDetails.AddedDate;
            this.memberID = replyDetails.MemberID;
            this.memberIP = replyDetails.MemberIP;
        }

        #endregion 

        #region Public methods
        /// <summary>
        /// 加载回复
        /// </summary>
        /// <param name="existingReplyID">The existing reply ID</param>
        /// <returns>Reply ID</returns>
        public int LoadFromID(int existingReplyID)
        {
            this.replyID = existingReplyID;
            LoadFromID();
            return this.replyID;
        }
        /// <summary>
        /// Set the properties to their default values
        /// </summary>
        private void ResetProperties()
        {
            // -1 IDs mark no stored row. Delete resets to this whether or not it succeeded.
            this.replyID = -1;
            this.topicID = -1;
            this.forumID = -1;
            this.subject = "";
            this.message = "";
            // DateTime.MinValue until loaded.
            this.addedDate = new DateTime();
            this.memberID = -1;
            this.memberIP = "";
        }

        /// <summary>
        /// Insert a new reply
        /// </summary>
        public int Create(int replyForumID, int replyTopicID, string replySubject, string replyMessage, int replyMemberID)
        {
            // Create an instance of the Replys Data Component
            TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();

            // Add the new Reply and retrieve the new replyID
            this.replyID = replies.Add(replyForumID, replyTopicID, replySubject, replyMessage, replyMemberID, HttpContext.Current.Request.UserHostAddress);

            // Populate the class with the new information
            LoadFromID();

            // Return the newly created reply ID
            return this.replyID;
        }

        /// <summary>
        /// Update the current reply
        /// </summary>
        public bool Update()
        {
            // Create an instance of the Replys Data Component
            TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();

            // Update the reply information
            return replies.Update(this.replyID, this.subject, this.message);
        }

        /// <summary>
        /// Delete a reply
        /// </summary>
        public bool Delete()
        {
            // Create an instance of the Replys Data Component
            TorleTia.WebModules.Forums.Data.Replies replies = new TorleTia.WebModules.Forums.Data.Replies();

            // delete the reply
            bool result = replies.Delete(this.replyID);

            // Reset the class properties
            ResetProperties();

            // Return the result of deleting the reply
            return result;
        }
        #endregion 
        #region Public properties

        public int TopicID
        {
            get { return topicID; }
        }

        /// <summary>
        /// Each read builds a new Topic and queries the database.
        /// </summary>
        public Topic Topic
        {
            get { return new Topic(this.topicID); }
        }

        public int MemberID
        {
            get { return memberID; }
        }

        /// <summary>
        /// The same holds for Member: each access creates a new object and reads the database.
        /// </summary>
        public Member Member
        {
            get { return new Member(this.memberID); }
        }

        public int ID
        {
            get { return replyID; }
        }

        public string Subject
        {
            get { return subject; }
            // Subject and Message are the only fields Update writes back.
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
        /// <summary>
        /// Read-only. It is set only from the stored row.
        /// </summary>
        public string MemberIP
        {
            get { return memberIP; }
        }
        #endregion 
    }
}
