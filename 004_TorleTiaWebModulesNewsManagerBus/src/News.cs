/*
 * Wraps one news item: the ID constructors and LoadFromID read its fields through the Data.News
 * adapter's GetDetails, and Create, Update and Delete write back through that adapter. A details
 * record whose NewsID is -1 is treated as not found and clears every field. Create keeps the ID
 * returned by Add and then reloads, so AddedDate and the other values come from the stored record.
 */
using System;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.NewsManager.Data;

namespace TorleTia.WebModules.NewsManager.Business
{
	public sealed partial class News : BizObject
	{
		public News()
		{
			ResetProperties();
		}

		public News(int existingNewsID)
		{
			//set the Id
			newsID = existingNewsID;

			//Populate the remaining properties
			LoadFromID();
		}

		public News(News existingNews)
		{
			//Get the Id from the existing object
			newsID = existingNews.ID;

			//Populate the remaining properties
			LoadFromID();
		}

		private void LoadFromID()
		{

			Data.News adp = new Data.News();
			NewsDetails detNews = adp.GetDetails(newsID);
			// A -1 NewsID marks a missing item; resetting also sets newsID to -1, so
			// LoadFromID(42) for an absent item returns -1 rather than 42.
			if (detNews.NewsID == -1)
			{
				ResetProperties();
				return;
			}
		
			//initialize members using the NewsDetails object
			newsCateID  = detNews.NewsCateID;
			title		= detNews.Title;
			body		= detNews.Body;
			expireDate  = detNews.ExpireDate;
			addedDate   = detNews.AddedDate;
			approved    = detNews.Approved;
			imageUrl	= detNews.ImageUrl;
		}

		public int LoadFromID(int existingNewsID)
		{
			newsID = existingNewsID;
			LoadFromID();
		
			//return the loaded object
			return newsID;
		}

		private void ResetProperties()
		{
			// The -1 IDs and expiry, the MinValue date and the empty strings together mark a
			// blank, unsaved item.
			newsID      = -1;		
			newsCateID  = -1;
			title		= "";
			body		= "";
			expireDate  = -1;
			addedDate   = System.DateTime.MinValue;
			approved    = false;
			imageUrl	= "";
		}


		#region Methods

		public int Create(
			int newsCateID, 
			string newsTitle, 
			string newsBody, 
			int newsExpireDate, 
			bool newsApproved,
			string imageUrl
		)
		{
			Data.News adp = new Data.News();

			//calls the Add method of the DB adapter
			newsID = adp.Add(
				newsCateID, 
				newsTitle,
				newsBody,
				newsExpireDate,
				newsApproved,
				imageUrl
			);

			//Load the newly added news
			LoadFromID();

			//returns the newly created newsID
			return newsID;
		}

		public bool Update()
		{
			Data.News adp = new Data.News();
			// Only title, body, expiry and approval are sent; the category and image URL have no
			// setters and are not passed here.
			return adp.Update(newsID, title, body, expireDate, approved);
		}


		public bool Delete()
		{
			Data.News adp = new Data.News();
			bool Retval = adp.Delete(newsID);
			ResetProperties();
			return Retval;
		}

		#endregion

		#region Properties
		public int NewsCateID
		{
			get
			{
				return newsCateID;
			}
		}

		public Category Category
		{
			// Builds a new Category on every access, which reloads that category's data each time.
			get { return new Category(newsCateID); }
		}

		public int ID
		{
			get { return newsID; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public string Body
		{
			get { return body; }
			set { body = value; }
		}

		public bool Approved
		{
			get { return approved; }
			set { approved = value; }
		}

		public int ExpireDate
		{
			get { return expireDate; }
			set { expireDate = value; }
		}

		public DateTime AddedDate
		{
			get { return addedDate; }
		}

		public string ImageUrl
		{
			get { return imageUrl; }
		}
		#endregion
	}
}
