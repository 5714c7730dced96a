namespace TorleTia.WebModules.ProductManager.Business
{
	/// <summary>
	/// The stored values of a product category.
	/// </summary>
	public sealed partial class Category
	{
		private int prodcateID;
		private string prodcateName;
	}
}
