using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.Forums.Data;

namespace TorleTia.WebModules.Forums.Business
{
	/// <summary>
	/// Represents a forum
	/// </summary>
	public sealed class Forum : BizObject
	{
		#region Private properties
		private int categoryID;
		private int forumID;
		private string name;
		private string description;
		private int position;
		private int topics;        
		private int posts;
		#endregion 

		#region Constructors

		/// <summary>
		/// Create a new 'Forum' object
		/// </summary>
		public Forum()
		{
			// Set internal properties to their defaults
			ResetProperties();
		}

		/// <summary>
		/// Create a new 'Forum'object using the existing forumID
		/// </summary>
		public Forum(int existingForumID)
		{
			// Loads the row at once, so each construction is a database read.
			forumID = existingForumID;
			LoadFromID();
		}
		/// <summary>
		/// Creates a new 'Forum' object using the values from an existing 'Forum' object
		/// </summary>
		public Forum(Forum existingForum)
		{
			// Only the ID is copied. The other fields are reread, dropping unsaved edits on
			// existingForum.
			forumID = existingForum.ID;
			LoadFromID();
		}
		#endregion 

		#region Private methods
		/// <summary>
		/// Loads the properties of the current object from the database
		/// </summary>
		private void LoadFromID()
		{
			// Create the Forums Data Component
			TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();

			// Copy the result from the Data Component to our properties
			TorleTia.WebModules.Forums.Data.ForumDetails forumDetails = forums.GetDetails(forumID);
			forumID = forumDetails.ForumID;
			// categoryID has no setter and comes only from the stored row, so Update cannot move a
			// forum to another category.
			categoryID = forumDetails.CategoryID;
			name = forumDetails.Name;
			description = forumDetails.Description;
			position = forumDetails.Position;
			topics = forumDetails.Topics;            
			posts = forumDetails.Posts;
		}
		#endregion 
		#region Public methods

		/// <summary>
		/// 加载论坛
		/// </summary>
		public int LoadFromID(int existingForumID)
		{
			forumID = existingForumID;
			LoadFromID();
			return forumID;
		}
		/// <summary>
		/// Set the properties to their default values
		/// </summary>
		private	 void ResetProperties()
		{
			// -1 IDs mark an object with no stored row. Delete resets to this whatever its result.
			forumID = -1;
			categoryID = -1;
			name = "";
			description = "";
			position = 0;
			topics = 0;
			posts = 0;
		}

		/// <summary>
		/// Insert a new forum
		/// </summary>
		/// <param name="forumCategoryID">Category ID</param>
		/// <param name="forumName">Forum name</param>
		/// <param name="forumDescription">Forum description</param>
		/// <param name="forumPosition">Forum position</param>
		public int Create(int forumCategoryID, string forumName, string forumDescription, int forumPosition)
		{
			// Create an instance of the Forums Data Component
			TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();

			// Add the new Forum and retrieve the new forumID
			forumID = forums.Add(forumCategoryID, forumName,forumDescription, forumPosition);

			// Populate the class with the new information
			LoadFromID();

			// Return the newly created ID
			return forumID;
		}

		/// <summary>
		/// Update the current forum
		/// </summary>
		public bool Update()
		{
			// Create an instance of the Forums Data Component
			TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();

			// Update the forum information
			return forums.Update(forumID, name, description, position);
		}

		/// <summary>
		/// Delete a forum
		/// </summary>
		/// <returns>True means success</returns>
		public bool Delete()
		{
			// Create an instance of the Forums Data Component
			TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();

			// delete the forum
			bool result = forums.Delete(forumID);

			// Reset the class properties
			ResetProperties();

			// Return the result of deleting the forum
			return result;
		}


        /// <summary>
        /// Gets topics
        /// </summary>
        public DataSet GetTopics()
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            // Uses this object's forumID, which is -1 on a reset object.
            return topics.GetTopics(forumID);
        }

        
        /// <summary>
        /// This call and the next two ignore this forum's ID. Only topNum is passed, so every Forum
        /// instance gets the same result.
        /// </summary>
        public DataSet GetToplineTopics(int topNum)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetToplineTopics(topNum);
        }

        public DataSet GetToplineAuthors(int topNum)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetToplineAuthors(topNum);
        }

        public DataSet GetForumBiz(int topNum)
        {
            TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();
            return forums.GetForumBiz(topNum);
        }

        /// <summary>
        /// Gets topics
        /// </summary>
        public DataSet GetTopics(int forumID, int pageNumber, out int totalcount)
        {
            // The forumID parameter hides the field, so this queries the forum passed in, not this
            // object's forum.
            TorleTia.WebModules.Forums.Data.Topics topicses = new TorleTia.WebModules.Forums.Data.Topics();
            return topicses.GetTopics(forumID, pageNumber, out totalcount);
        }

        /// <summary>
        /// Gets topics by field
        /// </summary>
        public DataSet GetTopicsByField(int fieldID, int pageNumber, out int totalcount)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetTopicsByField(fieldID, pageNumber, out totalcount);
        }

        public DataSet SearchTopics(int forumID, string searchKey, int pageNumber, out int totalCount)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            // As with the paged lookups here, the forum comes from the parameter, not from this
            // object.
            return topics.SearchTopics(forumID, searchKey, pageNumber, out totalCount);
        }

        public DataSet GetBestTopicsByPage(int forumID, int pageNumber, out int totalcount)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetBestTopicsByPage(forumID, pageNumber, out totalcount);
        }

        public DataSet GetBestTopics(int forumID, int topNum)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetBestTopics(forumID, topNum);
        }
		/// <summary>
		/// Create a new topic
		/// </summary>
		public Topic AddTopic(string subject, string message, int memberID,bool isTop)
		{
			// Create the new Topic object
			Topic newTopic = new Topic();
        
			// Insert the new Topic
			newTopic.Create(forumID, subject, message, memberID,isTop);

			// Return the new Topic
			return newTopic;
		}

        /// <summary>
        /// The forumID parameter again takes the place of the field.
        /// </summary>
        public DataSet GetTopicStatus(int forumID, out int totalCount)
        {
            TorleTia.WebModules.Forums.Data.Topics topics = new TorleTia.WebModules.Forums.Data.Topics();
            return topics.GetTopicStatus(forumID, out totalCount);
        }

		#endregion 
		#region Public properties

		public int CategoryID
		{
			get { return categoryID; }
		}

		/// <summary>
		/// Each read builds a new Category and queries the database. Keep the result if it is used
		/// more than once.
		/// </summary>
		public Category Category
		{
			get { return new Category(this.categoryID); }
		}
        
		public int ID
		{
			get { return forumID; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public int Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Topic and post counts are a snapshot from the last load. AddTopic does not refresh them.
		/// </summary>
		public int Topics
		{
			get { return topics; }
		}
        public int Posts
        {
            get { return posts; }
        }
		#endregion 
	}
}
