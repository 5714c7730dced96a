namespace TorleTia.WebModules.NewsManager.Business
{
	/// <summary>
	/// The stored values of a news category.
	/// </summary>
	public sealed partial class Category
	{
		private int newsCateID;
		private string newsCateName;
	}
}
