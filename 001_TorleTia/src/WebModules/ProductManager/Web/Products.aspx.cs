/*
 * Admin page for products: lists them in a paged, sortable DataGrid, filtered either by category
 * or by a search string. It also lets an authenticated user edit, delete and add products with an
 * optional uploaded picture. The category comes from the ProdCateID query parameter, copied into
 * the grid's Attributes on every load, or else from CatDropDown; a non-blank search box overrides
 * the category. Each handler adjusts grid state and calls BindGrid to query again. Uploaded
 * pictures must pass a content-type check and an extension check against the installed GDI+
 * decoders, and are saved under /ProdPic/ with a timestamp prefix.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TorleTia.WebModules.ProductManager.Business;

namespace TorleTia.WebModules.ProductManager.Web {
	/// <summary>
	/// Product 的摘要描述。
	/// </summary>
	public class Product : TorleTia.CompanySite.Web.SitePage 
	{

		protected System.Web.UI.WebControls.DropDownList CatDropDown;
		protected System.Web.UI.WebControls.TextBox EditProdName;
		protected System.Web.UI.WebControls.TextBox EditProdDesc;
		protected System.Web.UI.WebControls.DropDownList EditProdCate;
		protected System.Web.UI.WebControls.TextBox EditPictUrl;
		protected System.Web.UI.WebControls.TableRow AddNewControlsRow;
		protected System.Web.UI.WebControls.TextBox NewProdName;
		protected System.Web.UI.WebControls.TextBox NewProdDesc;
		protected System.Web.UI.WebControls.DropDownList NewProdCate;
		protected System.Web.UI.WebControls.TableCell AddNewResultCell;
		protected System.Web.UI.WebControls.Label AddNewError;
		protected System.Web.UI.WebControls.TextBox ProdSearchStr;
		protected System.Web.UI.WebControls.Button BtnSearch;
		protected System.Web.UI.WebControls.Table TableProduct;
		protected System.Web.UI.WebControls.Table TableAddNews;
		protected System.Web.UI.WebControls.TableRow CreateNewRow;
		protected System.Web.UI.WebControls.DataGrid ProdGrid;
		protected System.Web.UI.WebControls.Button Create;
		protected System.Web.UI.HtmlControls.HtmlInputFile UploadedFile1;
		protected System.Web.UI.HtmlControls.HtmlInputFile UploadedFile3;
		
		private void Page_Load(object sender, System.EventArgs e) {
			//检查用户身份是否已经认证
			if(!Context.User.Identity.IsAuthenticated){
				Response.Redirect("../../error.htm");
				Response.End();
			}

			// Set on every request, postbacks included, so a category given in the URL keeps
			// precedence over the dropdown in BindGrid; the value is null when the page was opened
			// without it.
			string prodcateid = Request.Params["ProdCateID"];
			ProdGrid.Attributes["ProdCateID"] = prodcateid ;

			if(!Page.IsPostBack){
				DataView dataView = Category.GetCategories().Tables[0].DefaultView;
				CatDropDown.DataSource = dataView;
				CatDropDown.DataBind();
				
				if( prodcateid != null)
				{
					// FindByValue returns null for an ID not in the list, and IndexOf then gives
					// -1.
					CatDropDown.SelectedIndex=CatDropDown.Items.IndexOf(CatDropDown.Items.FindByValue(prodcateid));
				}
        
				BindGrid();
			}
		}

		protected void BindGrid() {

			DataView dataView;
			// Search text wins: with a non-blank search string the category filter is not applied
			// at all.
			if( ProdSearchStr.Text.Trim() == "")
			{	
				int catsel;
				// The URL category, when present, is used instead of the dropdown; either value
				// must parse as an integer or int.Parse throws.
				if( ProdGrid.Attributes["ProdCateID"] != null)
					catsel=int.Parse(ProdGrid.Attributes["ProdCateID"]);
				else
					catsel=int.Parse(CatDropDown.SelectedItem.Value);
				dataView = new TorleTia.WebModules.ProductManager.Business.Product().GetProduct(catsel,0).Tables[0].DefaultView;
			}
			else
			{
				dataView = new TorleTia.WebModules.ProductManager.Business.Product().AdmProdSearch(ProdSearchStr.Text.Trim()).Tables[0].DefaultView;
			}
			
			//绑定数据库查询结果
			if (ProdGrid.Attributes["SortExpression"] != "")
				dataView.Sort = ProdGrid.Attributes["SortExpression"];
	        
			ProdGrid.DataSource = dataView;
			ProdGrid.DataBind();
		}

		private void BtnSearch_Click(object sender, System.EventArgs e)
		{
			BindGrid();
		}

		
		protected void CatDropDown_SelectedIndexChanged(object sender, System.EventArgs e) {
			//得到选择的产品品类的ID，重新载入产品
		    Response.Redirect("Product.aspx?ProdCateID=" + CatDropDown.SelectedValue);

		}

		protected void ProdGrid_PageChanged(object sender, DataGridPageChangedEventArgs e) {
			// Setting the page index alone changes nothing visible until the data is rebound.
			ProdGrid.CurrentPageIndex = e.NewPageIndex;
			BindGrid();
		}

		protected void ProdGrid_Sort(Object sender, DataGridSortCommandEventArgs e) {
			ProdGrid.EditItemIndex = -1;

			ProdGrid.Attributes["SortExpression"] = e.SortExpression.ToString();
			BindGrid();
		}

		protected void ProdGrid_Edit(Object sender, DataGridCommandEventArgs e) {
			ProdGrid.EditItemIndex = e.Item.ItemIndex;
			BindGrid();
		}

		protected void ProdGrid_CancelEdit(Object sender, DataGridCommandEventArgs e) {
			ProdGrid.EditItemIndex = -1;
			BindGrid();
		}

		protected void ProdGrid_Update(Object sender, DataGridCommandEventArgs e) {
			if (Page.IsValid) {
				int prodID=(int)ProdGrid.DataKeys[e.Item.ItemIndex];
				TorleTia.WebModules.ProductManager.Business.Product product =new TorleTia.WebModules.ProductManager.Business.Product(prodID);
				// The edited values are read from the controls inside the row being edited, not
				// from the page-level fields of the same names.
				int prodCateID=int.Parse(((DropDownList)e.Item.FindControl("EditProdCate")).SelectedValue); 
				string prodName = (((TextBox)e.Item.FindControl("EditProdName")).Text);
				string prodDesc = (((TextBox)e.Item.FindControl("EditProdDesc")).Text) ;

				HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;
				HtmlInputFile ctlFile=(HtmlInputFile)e.Item.FindControl("UploadedFile3");
				// Starts from the product's current picture name, so an edit without a new file
				// keeps the old picture.
				string fileName =  product.PictUrl;	
				if(ctlFile.PostedFile !=null && (ctlFile.PostedFile.FileName).Length >0)
				{	
					HttpPostedFile file = ctlFile.PostedFile;
					// Both tests must pass: the content type reported by the browser must contain
					// "image", and the extension must belong to a decoder. For example,
					// "photo.JPG" passes through the ".JPG" pattern.
					if (file.ContentType.ToString().ToLower().IndexOf("image") < 0 || !IsImageFileName(ctlFile.PostedFile.FileName)) {
						AddNewError.Text = "无效的图形格式";
						return;
					}	
					string productPictPath =Server.MapPath("/ProdPic/");
					//文件名和年月日时分秒
					fileName = System.DateTime.Now.ToString("yyMMddHHmmss")+ System.IO.Path.GetFileName(ctlFile.PostedFile.FileName);

					try {
						ctlFile.PostedFile.SaveAs(System.IO.Path.Combine(productPictPath,fileName));
					} catch(Exception ex) {
						AddNewError.Text = "产品图片上载失败!"+ex.Message;
						return;
					}
				}
				product.ProdCateID=prodCateID;
				product.ProdName=prodName;
				product.ProdDesc=prodDesc;
				product.PictUrl=fileName;
				product.Update();

				// Removing the shared "ProductData" cache entry makes its readers pick up the
				// changed product.
				if(Cache["ProductData"]!=null)
					//清除缓存
					Cache.Remove("ProductData");
				
				ProdGrid.EditItemIndex = -1;
				BindGrid();
			}
		}


		
		protected void ProdGrid_Delete(Object sender, DataGridCommandEventArgs e) {
			ProdGrid.EditItemIndex = -1;

			TorleTia.WebModules.ProductManager.Business.Product product=new TorleTia.WebModules.ProductManager.Business.Product((int)ProdGrid.DataKeys[e.Item.ItemIndex]);
			product.Delete();

			if(Cache["ProductData"]!=null)
				//清除缓存
				Cache.Remove("ProductData");

			BindGrid();
		}

		private void ProdGrid_ItemDataBound(object sender, DataGridItemEventArgs e) {
			// Only the row in edit mode contains the EditProdCate dropdown, so other rows are
			// skipped before FindControl could return null.
			if (e.Item.ItemType == ListItemType.EditItem) {
				DropDownList prodCateDropDown;
				prodCateDropDown = (DropDownList)e.Item.FindControl("EditProdCate");
				DataView dataView = Category.GetCategories().Tables[0].DefaultView;
				prodCateDropDown.DataSource = dataView;
				prodCateDropDown.DataTextField = "ProdCateName" ;
				prodCateDropDown.DataValueField = "ProdCateID"; 
				prodCateDropDown.DataBind();
				// Preselects the product's current category, using the ProdCateID of the row's
				// bound data item.
				prodCateDropDown.SelectedIndex = prodCateDropDown.Items.IndexOf(prodCateDropDown.Items.FindByValue(DataBinder.Eval(e.Item.DataItem, "ProdCateID").ToString()));
			}
		}

		protected void AddNew_Click(Object sender, EventArgs e) {
			if (Page.IsValid) {
				// A new product takes its category from CatDropDown, not from a control in the
				// entry row.
				int prodCateID = int.Parse(((DropDownList)CatDropDown).SelectedItem.Value);
				string prodName = NewProdName.Text;
				string prodDesc = NewProdDesc.Text;
				string fileName;
				if(UploadedFile1.PostedFile != null && (UploadedFile1.PostedFile.FileName)!="")
				{	
					HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;
					// The content type is taken from the first file in the request's file
					// collection, while the name check uses UploadedFile1.
					HttpPostedFile file = uploadFiles[0];
					if (file.ContentType.ToString().ToLower().IndexOf("image") < 0 || !IsImageFileName(UploadedFile1.PostedFile.FileName)) {
						AddNewError.Text = "无效的图形格式";
						return;
					}
					string productPictPath =Server.MapPath("/ProdPic/");
					//产生文件名 文件名和上传时间组合而成
					fileName = System.DateTime.Now.ToString("yyMMddHHmmss")+ System.IO.Path.GetFileName(UploadedFile1.PostedFile.FileName);

					try {
						UploadedFile1.PostedFile.SaveAs(System.IO.Path.Combine(productPictPath,fileName));
					} catch(Exception ex) {
						AddNewError.Text = "产品图片上载失败!"+ex.Message;
						return;
					}

				} 
				else
				{
					//如果没有上载文件就
					fileName="0";                
				}

				TorleTia.WebModules.ProductManager.Business.Product product=new TorleTia.WebModules.ProductManager.Business.Product();
				// When no file was posted, the stored picture name is "0".
				product.Create(prodCateID,prodName,prodDesc,fileName);

				ShowAddNewControls(false);

				BindGrid();
			}
		}

		//当用户取消了增加新品种的操作，

		protected void CancelAddNew_Click(Object sender, EventArgs e) {
			ShowAddNewControls(false);
		}
		
		protected void Create_Click(Object sender, EventArgs e) {

			// Clears any selected row so that only the entry row is highlighted while adding.
			UnselectGridItem();

			AddNewError.Visible = false;
			ShowAddNewControls(true);
			ProdGrid.EditItemIndex = -1;
			BindGrid();
		}

		/// <summary>
		/// 取消当前选择的Grid项的选择
		/// 取消编辑
		/// </summary>
		protected void UnselectGridItem()
		{
			ProdGrid.SelectedIndex = -1;
		}
		
		/// <summary>
		/// 是否显示Grid下方的，新增加加一个项目的控件
		/// 
		/// </summary>
		/// <param name="ShowControls"></param>
		protected void ShowAddNewControls(bool ShowControls) {
			NewProdName.Text = "";
			NewProdDesc.Text = "";
			// CreateNewRow and AddNewResultCell hide while the entry row shows, and the reverse.
			CreateNewRow.Visible = !ShowControls;
			AddNewResultCell.Visible = !ShowControls;
			AddNewControlsRow.Visible = ShowControls;
		}

		private static bool IsImageFileName(string fileName) {
			string ext = System.IO.Path.GetExtension(fileName);
			// A name without an extension, such as "photo", is rejected before any decoder is
			// checked.
			if (ext == null || ext.Length == 0)
				return false;
			foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders()) {
				if (codec.FilenameExtension == null)
					continue;
				// FilenameExtension is a semicolon-separated list such as "*.JPG;*.JPEG". Trimming
				// the leading '*' leaves ".JPG", which matches the ".jpg" from GetExtension
				// because the comparison ignores case.
				foreach (string pattern in codec.FilenameExtension.Split(';')) {
					if (string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase))
						return true;
				}
			}
			return false;
		}
		
		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.ProdGrid.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.ProdGrid_PageChanged);
			this.ProdGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.ProdGrid_ItemDataBound);
			this.BtnSearch.Click += new System.EventHandler(this.BtnSearch_Click);

		}
		#endregion

	}
}
