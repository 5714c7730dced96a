using System;

namespace TorleTia.WebModules.NewsManager.Business
{
	/// <summary>
	/// The stored values of a news item.
	/// </summary>
	public sealed partial class News
	{
		private int newsID;
		private int newsCateID;
		private string title;
		private string body;
		private int expireDate;
		private DateTime addedDate;
		private bool approved;
		private string imageUrl;
	}
}
