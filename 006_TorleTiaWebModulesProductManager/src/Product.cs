/*
 * Holds one product's fields in the business layer and sends each operation through a new
 * Data.Product instance. The ID constructors and Create load details by prodID, Update writes the
 * current fields back, and Delete removes the row by ID and then resets. Search, listing, count
 * and click methods use only their arguments, not the object's fields. SearchProduct also returns
 * a total through its out parameter.
 */
using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.ProductManager.Data;

// BizObject Design and Implementation of the Product class
namespace TorleTia.WebModules.ProductManager.Business
{
	public sealed partial class Product : BizObject 
	{
		// public default constructor
		public Product() 
		{
			ResetProperties();
		}
		
		// public constructor by product ID
		public Product(int existingProdID)
		{
			prodID = existingProdID;
			// Unlike Category, no ID check runs first, so any ID is looked up and a miss resets
			// every field.
			LoadFromID();
		}
		// public constructor by existing product object
		public Product(Product existingProduct)
		{
			prodID = existingProduct.ID;
			LoadFromID();
		}

		private void LoadFromID()
		{	
			Data.Product product = new Data.Product();
			// A product that is not found resets every field (its ID to -1); a found one keeps its
			// ID, and only the other fields are refreshed.
			ProductDetails details = product.GetDetails(prodID);
			if (details.ProdID == -1)
			{
				ResetProperties();
				return;
			}
			this.prodCateID = details.ProdCateID;
			this.prodName = details.ProdName;
			this.prodDesc = details.ProdDesc;
			this.pictUrl = details.PictUrl;
			// Click is loaded here, but Update does not pass it back.
			this.click = details.Click;
		}

		private void ResetProperties() 
		{
			prodID = -1;
			prodCateID = -1;
			prodName = "";
			prodDesc = "";
			pictUrl = "";
			click = -1;
		}

		/// <summary>
		/// Uses no field of this object, so any instance gives the same count.
		/// </summary>
		public int GetProdCount()
		{
			Data.Product product = new Data.Product();
			int rt = product.GetProdCount();
			return rt;
		}
			// public methods
        public int Create(int ProdCateID, string ProdName, string ProdDesc, string PictUrl)
		{
			Data.Product product = new Data.Product();			
			// The new ID is reloaded at once. If the lookup reports -1, every field resets and -1
			// is returned.
			prodID = product.Add(ProdCateID,ProdName,ProdDesc,PictUrl);
			LoadFromID();
			return prodID;
		}
        
        public DataSet GetProduct(int prodcateID,int topNum)
		{
			Data.Product product = new Data.Product();
			return product.GetProduct(prodcateID,topNum);
		}
        
        public DataSet GetProdTopline(int prodcateID,int topNum) 
        {
			Data.Product product = new Data.Product();
			return product.GetProdTopline(prodcateID,topNum);
		}		

		public bool Update() 
		{
			Data.Product product = new Data.Product();
			// Sends prodID with the category, name, description and picture URL. The Click
			// property is not written by this call.
			return product.Update(prodID,prodCateID,prodName,prodDesc,pictUrl);
		}

		public DataSet AdmProdSearch(string searchVar)
		{
			Data.Product product = new Data.Product();
			return product.AdmProdSearch(searchVar);
		}

		/// <summary>
		/// Uses the argument, not this object's ID, and does not refresh the local click value.
		/// </summary>
		public bool AddClickDown(int prodID)
		{
			Data.Product product = new Data.Product();
			return product.AddClickDown(prodID);
		}

		public bool Delete() 
		{
			Data.Product product = new Data.Product();
			bool rt = product.Delete(prodID);
			// Resets even when the delete fails, so the object no longer points at the row.
			ResetProperties();
			return rt;
		}

		public DataSet SearchProduct(string searchVar,int prodCateID,int pageNumber,out int totalcount)
		{
			Data.Product product = new Data.Product();
			// The out total is set by the data layer alongside the page of results for pageNumber.
			return product.SearchProduct(searchVar,prodCateID,pageNumber,out totalcount);
		}
		// public properties
		public int ProdCateID
		{
			get { return prodCateID;}		
			set { prodCateID = value;}
		}
		public int ID
		{
			get { return prodID;}		
		}
		public string ProdName
		{
			get { return prodName;}		
			set { prodName = value;}
		}
		public string ProdDesc
		{
			get { return prodDesc;}		
			set { prodDesc = value;}
		}

		public string PictUrl
		{
			get { return pictUrl;}		
			set { pictUrl = value;}
			}
		public int Click
		{
			get { return click;}		
			set { click = value;}
		}
	}
}
