using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.Forums.Data;

namespace TorleTia.WebModules.Forums.Business
{
	/// <summary>
	/// Snapshot of one category row. Fields are filled by LoadFromID and written back only by
	/// Update, so edits stay local until then.
	/// </summary>
	public sealed class Category : BizObject
	{
		#region Private properties

		private int categoryID;
		private string name;
		private int position;

		#endregion 

		#region Constructors

		public Category()
		{
			// Set internal properties to their defaults
			ResetProperties();
		}

		public Category(int existingCategoryID)
		{
			// Constructing from an ID reads the row at once, so each construction costs a database
			// round trip.
			this.categoryID = existingCategoryID;
			LoadFromID();
		}

		public Category(Category existingCategory)
		{
			// Only the ID is taken from the source. The fields are reread, so unsaved edits on
			// existingCategory are not carried over.
			categoryID = existingCategory.ID;
			LoadFromID();
		}
		
		#endregion 

		#region Private methods

		/// <summary>
		/// Loads the properties of the current object from the database
		/// </summary>
		private void LoadFromID()
		{
			// Create the Categorys Data Component
			TorleTia.WebModules.Forums.Data.Categories categories = new TorleTia.WebModules.Forums.Data.Categories();

			// Copy the result from the Data Component to our properties
			TorleTia.WebModules.Forums.Data.CategoryDetails categoryDetails = categories.GetDetails(categoryID);
			// The ID is taken back from the loaded details, so ID reports what the data component
			// returned for that row.
			categoryID = categoryDetails.CategoryID;
			name = categoryDetails.Name;
			position = categoryDetails.Position;
		}

		#endregion 

		#region Public methods
        /// <summary>
        /// Load a category
        /// </summary>
        /// <param name="existingCategoryID">Category ID</param>
        /// <returns>Category ID</returns>
		public int LoadFromID(int existingCategoryID)
		{
			// Returns the ID as reloaded, not just the argument.
			categoryID = existingCategoryID;
			LoadFromID();
			return categoryID;
		}


		/// <summary>
		/// Set the properties to their default values
		/// </summary>
		private	 void ResetProperties()
		{
			// -1 marks an object with no stored row. Delete leaves the object in this state
			// whether or not it succeeded.
			categoryID = -1;
			name = "";
			// new int() is 0.
			position = new int();
		}

		/// <summary>
		/// Insert a new category
		/// </summary>
		/// <param name="categoryName">Category name</param>
		/// <param name="categoryPosition">Category position</param>
		/// <returns>Category ID</returns>
		public int Create(string categoryName, int categoryPosition)
		{
			// Create an instance of the Categorys Data Component
			TorleTia.WebModules.Forums.Data.Categories categories = new TorleTia.WebModules.Forums.Data.Categories();

			// Add the new Category and retrieve the new categoryID
			categoryID = categories.Add(categoryName, categoryPosition);

            // Load the properties with the new values
            LoadFromID();

			// Return the newly created ID
			return categoryID;
		}


        /// <summary>
        /// Update the current category
        /// </summary>
        /// <returns>True means success</returns>
		public bool Update()
		{
			// Create an instance of the Categorys Data Component
			TorleTia.WebModules.Forums.Data.Categories categories = new TorleTia.WebModules.Forums.Data.Categories();

			// Update the category information
			return categories.Update(categoryID, name, position);
		}

		/// <summary>
		/// Delete a category
		/// </summary>
		/// <returns>True means success</returns>
		public bool Delete()
		{
			// Create an instance of the Categories Data Component
			TorleTia.WebModules.Forums.Data.Categories categories = new TorleTia.WebModules.Forums.Data.Categories();

			// delete the category
			bool result = categories.Delete(categoryID);

			// Reset the class properties
			ResetProperties();

			// Return the result of deleting the category
			return result;
		}

		/// <summary>
		/// Return all forum categories (static method)
		/// </summary>
		/// <returns>Dataset containing the entire Categories table</returns>
		public static DataSet GetCategories()
		{
			// Retrieve the forum categoreis from database
			TorleTia.WebModules.Forums.Data.Categories categories = new TorleTia.WebModules.Forums.Data.Categories();
			// Static, so no loaded Category is needed.
			return categories.GetCategories();
		}

		/// <summary>
		/// Get all forums in a category
		/// </summary>
		/// <returns>DataSet of the category's forums</returns>
		public DataSet GetForums()
		{
			// Retrieve all the category forums from the Data component
			TorleTia.WebModules.Forums.Data.Forums forums = new TorleTia.WebModules.Forums.Data.Forums();
			// Uses the current ID, which is -1 on a new object or after Delete.
			return forums.GetForums(categoryID);
		}

		/// <summary>
		/// Adds a new forum to the category
		/// </summary>
		/// <param name="forumName">Forum name</param>
		/// <param name="forumDescription">Forum Description</param>
		/// <param name="forumPosition">Forum Position</param>
		/// <returns>Forum object</returns>
		public Forum AddForum(string forumName, string forumDescription, int forumPosition)
		{
			// Create the new Forum object
			Forum newForum = new Forum();

			// Insert the new Forum
			newForum.Create(categoryID, forumName, forumDescription, forumPosition);

			// Return the new Forum
			return newForum;
		}
		#endregion 

		#region Public properties

		/// <summary>
		/// Read-only. It changes only through a load, Create or reset.
		/// </summary>
		public int ID
		{
			get { return categoryID; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int Position
		{
			get { return position; }
			set { position = value; }
		}
		#endregion 
	}
}
