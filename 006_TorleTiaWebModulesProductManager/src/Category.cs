/*
 * Wraps one product category in the business layer. Each call creates a new Categories data object
 * and hands it this object's stored ID and name. GetCategories is static, and GetProductTopline
 * passes this category's ID to the product data class. Loading copies both the ID and the name
 * back from the returned details.
 */
using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.ProductManager.Data;

// BizObject Design and Implementation of the Category class
namespace TorleTia.WebModules.ProductManager.Business
{
	public sealed partial class Category : BizObject 
	{
		// public default constructor
		public Category() 
		{
			ResetProperties();
		}
		
		// public constructor by category ID
		public Category(int existingCategoryID)
		{
			prodcateID = existingCategoryID;
			// An ID of zero or below skips the lookup, so this constructor leaves the name unset.
			if(prodcateID > 0)
			LoadFromID();
		}
		// public constructor by existing category object
		public Category(Category existingCategory)
		{
			prodcateID = existingCategory.ID;
			LoadFromID();
		}

		private void LoadFromID()
		{
			Categories categories = new Categories();
			CategoryDetails details = categories.GetDetails(prodcateID);
			// The ID comes from the returned details rather than staying as requested, so the data
			// layer's answer decides which category this object now holds.
			this.prodcateID = details.ProdCateID;
			this.prodcateName = details.ProdCateName;
		}

		public int LoadFromID(int existingCategoryID)
		{
			prodcateID = existingCategoryID;
			LoadFromID();
			// Returns the ID after reloading, which may differ from the argument if the lookup
			// reports another value.
			return prodcateID;
		}

		private void ResetProperties() 
		{
			prodcateID = -1;
			prodcateName = "";
		}

	// public methods

		public int Create(string categoryName) 
		{
			Categories categories = new Categories();
			// Add returns the new row's ID, and the reload then fills the name from storage.
			prodcateID = categories.Add(categoryName);
			LoadFromID();
			return prodcateID;
		}
		public bool Update() 
		{
			Categories categories = new Categories();
			return categories.Update(prodcateID, prodcateName);
		}
		public bool Delete() 
		{
			Categories categories = new Categories();
			bool rt = categories.Delete(prodcateID);
			// Clears the ID to -1 and the name to empty even when the delete reports failure.
			ResetProperties();	
			return rt;
		}
		public static DataSet GetCategories()
		{
			Categories categories = new Categories();
			return categories.GetCategories();
		}

		public DataSet GetProductTopline(int topNum)
		{
			Data.Product product = new Data.Product();
			return product.GetProductTopline(prodcateID,topNum);
		}

		// public properties
		public int ID
		{
			get { return prodcateID;}		
		}
		public string ProdCateName
		{
			get { return prodcateName;}		
			set { prodcateName = value;}
		}
	}
}
