/*
 * Wraps one news category record: the ID constructors and LoadFromID fetch its name from the
 * Categories data adapter, and Create, Update and Delete write back through that adapter. The
 * category ID is also handed to the Data.News adapter to list, page or add news items in that
 * category. Each call creates a fresh adapter, so between calls the object holds only the ID and
 * name.
 */
using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.NewsManager.Data;

namespace TorleTia.WebModules.NewsManager.Business
{
	public sealed partial class Category : BizObject
	{
		public Category()
		{
			// Starts as an unsaved category with ID -1 and an empty name until Create or
			// LoadFromID assigns an ID.
			ResetProperties();
		}

		public Category(int existingNewsCateID)
		{
			newsCateID = existingNewsCateID;
			LoadFromID();
		}

		public Category(Category existingCategory)
		{
			newsCateID = existingCategory.NewsCateID;
			LoadFromID();
		}

		private void LoadFromID()
		{
			Categories adp = new Categories();
			// Only the name is copied back from the details; the ID kept is the one that was
			// requested.
			CategoryDetails detCategory = adp.GetDetails(newsCateID);

			newsCateName = detCategory.NewsCateName;
		}

		public int LoadFromID(int existingNewsCateID)
		{
			newsCateID = existingNewsCateID;
			LoadFromID();
		
			return newsCateID;
		}

		private void ResetProperties()
		{
			newsCateID		= -1;
			newsCateName	= "";
		}

		#region Methods

		public int Create(string newsCateName)
		{
			Categories adp = new Categories();

			//calls the Add method of the DB adapter
			newsCateID = adp.Add(newsCateName);

			//Load the newly added category
			LoadFromID();

			//returns the newly created newsCateID
			return newsCateID;
		}

		public bool Update()
		{
			Categories adp = new Categories();
			// Saves whatever name is held in memory under the current ID, so set NewsCateName
			// before calling this.
			return adp.Update(newsCateID, newsCateName);
		}

		public bool Delete()
		{
			Categories adp = new Categories();
			bool Retval = adp.Delete(newsCateID);
			// Fields are reset even when the delete returns false, so the object reverts to ID -1
			// either way.
			ResetProperties();
			return Retval;
		}

		public static DataSet GetCategories()
		{
			Categories adp = new Categories();
			return adp.GetCategories();
		}

		public DataSet GetAdminNews(int topNum)
		{
			// The one-argument form always passes currentApprovedOnly as false.
			return GetAdminNews(false, topNum);
		}

		public DataSet GetAdminNews(bool currentApprovedOnly, int topNum)
		{
			Data.News adp = new Data.News();
			return adp.GetAdminNews(newsCateID, currentApprovedOnly, 150, topNum);
		}

		public DataSet GetNews(int pageNumber, out int totalCount)
		{
			Data.News adp = new Data.News();
			return adp.GetNews(newsCateID, pageNumber, out totalCount);
		}

		public News AddNews(string newsTitle, string newsBody, int newsExpireDate, bool newsApproved, string imageUrl)
		{
			News newNews = new News();
			newNews.Create(newsCateID, newsTitle, newsBody, newsExpireDate, newsApproved, imageUrl);

			//Return the reference to the new object
			return newNews;
		}

		public DataSet GetNewsTopline(int topNum)
		{
			Data.News adp = new Data.News();
			return adp.GetNewsTopline(newsCateID, topNum);
		}
		#endregion

		#region Properties
		public int NewsCateID
		{
			get { return newsCateID; }
		}

		public string NewsCateName
		{
			get { return newsCateName; }
			set { newsCateName = value; }
		}
		#endregion
	}
}
