namespace TorleTia.WebModules.ProductManager.Business
{
	/// <summary>
	/// The stored values of a product.
	/// </summary>
	public sealed partial class Product
	{
		private int prodID;
		private int prodCateID;
		private string prodName;
		private string prodDesc;
		private string pictUrl;
		private int click;
	}
}
