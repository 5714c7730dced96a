/*
 * Admin page that lists product categories in a DataGrid and lets an authenticated user sort,
 * rename, delete and add categories. Each grid handler changes grid state (edit index, sort
 * expression) and then calls BindGrid, which reloads all categories from Category.GetCategories
 * and applies the stored sort. The sort expression is kept in the grid's Attributes, which are
 * held in view state, so it survives postbacks. ShowAddNewControls swaps the bottom row between
 * the create link and the entry fields, clearing the entry boxes each time.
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
	/// Categories 的摘要描述。
	/// </summary>
	public class Categories : TorleTia.CompanySite.Web.SitePage {
		protected System.Web.UI.WebControls.Table TableProdCategory;
        protected System.Web.UI.WebControls.LinkButton AddNew;
		protected System.Web.UI.WebControls.LinkButton CancelAddNew;
		protected System.Web.UI.WebControls.RequiredFieldValidator ValidateEditName;
		protected System.Web.UI.WebControls.RequiredFieldValidator ValidateNewName;
		protected System.Web.UI.WebControls.RequiredFieldValidator ValidateNewEngName;
		protected System.Web.UI.WebControls.TextBox EditCatName;
		protected System.Web.UI.WebControls.TextBox NewCatName;
		protected System.Web.UI.WebControls.TextBox EditEngName;
		protected System.Web.UI.WebControls.TextBox NewEngName;
		protected System.Web.UI.WebControls.Button Create;
		protected System.Web.UI.WebControls.TableRow AddNewControlsRow;
		protected System.Web.UI.WebControls.TableRow CreateNewRow;
		protected System.Web.UI.WebControls.DataGrid ProdCatGrid;
		protected System.Web.UI.WebControls.Label AddNewError;
		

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
		}
		#endregion

		protected void Page_Load(object sender, System.EventArgs e) {
			//檢查使用者身份是否已經認證
			if(!Context.User.Identity.IsAuthenticated){
				// Redirect with its default ending already stops the request, so anonymous users
				// never reach the binding below.
				Response.Redirect("../../error.htm");
				Response.End();
			}

			// On postbacks the grid is restored from view state, and each handler rebinds after
			// changing it.
			if (!Page.IsPostBack)
				BindGrid();
		}

		protected void BindGrid() {
			DataView dataView = Category.GetCategories().Tables[0].DefaultView;

			// There is no sort until a column header has been clicked; after that the stored
			// expression is reapplied on every rebind.
			if (ProdCatGrid.Attributes["SortExpression"] != null)
				dataView.Sort = ProdCatGrid.Attributes["SortExpression"];		
	        
			ProdCatGrid.DataSource = dataView;
			ProdCatGrid.DataBind();
		}

		//=====================================================

		protected void ProdCatGrid_Sort(Object sender, DataGridSortCommandEventArgs e) {
			AddNewError.Visible=false;
			ShowAddNewControls(false);
			// Edit mode is left before re-sorting, because the edited row index would point at a
			// different category once the rows reorder.
			ProdCatGrid.EditItemIndex=-1;

			ProdCatGrid.Attributes["SortExpression"] = e.SortExpression.ToString();
			BindGrid();
		}

		protected void ProdCatGrid_Edit(Object sender, DataGridCommandEventArgs e) {
			AddNewError.Visible=false;
			ShowAddNewControls(false);
			ProdCatGrid.EditItemIndex = e.Item.ItemIndex;
			BindGrid();
		}

		protected void ProdCatGrid_CancelEdit(Object sender, DataGridCommandEventArgs e) {
			ProdCatGrid.EditItemIndex = -1;
			BindGrid();
		}

		protected void ProdCatGrid_Update(Object sender, DataGridCommandEventArgs e) {
			if (Page.IsValid) {
				string newCateName=((TextBox)e.Item.FindControl("EditCatName")).Text;

				// DataKeys maps the row index to the category ID, so the update targets the record
				// rather than a grid position.
				int prodCateID=(int)ProdCatGrid.DataKeys[e.Item.ItemIndex];
				Category cate=new Category(prodCateID);
				cate.ProdCateName=newCateName;

				cate.Update();

				ProdCatGrid.EditItemIndex = -1;

				BindGrid();
			}
		}

		protected void ProdCatGrid_Delete(Object sender, DataGridCommandEventArgs e) {
			AddNewError.Visible=false;
			ShowAddNewControls(false);
			ProdCatGrid.EditItemIndex = -1;

			// The category is loaded by the ID held in DataKeys for the clicked row and then
			// deleted; the rebind drops the row from the grid.
			Category cate=new Category((int)ProdCatGrid.DataKeys[e.Item.ItemIndex]);
			cate.Delete();

			BindGrid();
		}

		//=====================================================
		
		protected void AddNew_Click(Object sender, EventArgs e) {
			if (Page.IsValid) {
				//插入新产品品类，获取其ID
				Category cate=new Category();
				
				// Only the NewCatName text is passed. A negative ID signals that the insert failed
				// and reveals AddNewError, while the entry row is hidden in both cases.
				int catID=cate.Create(NewCatName.Text);
				if(catID<0)
					//产品品类插入失败
					AddNewError.Visible = true;
		
				ShowAddNewControls(false);
				BindGrid();
			}
		}
		
		protected void CancelAddNew_Click(Object sender, EventArgs e) {
			ShowAddNewControls(false);
		}
		
		protected void Create_Click(Object sender, EventArgs e) {
			AddNewError.Visible=false;
			// Opening the entry row also cancels any row edit, so the page never shows both
			// editors at once.
			ShowAddNewControls(true);
			ProdCatGrid.EditItemIndex = -1;
			BindGrid();
		}
		
		// Show or hide the controls at the bottom of the page
		// that let the user add a new category
		protected void ShowAddNewControls(bool ShowControls) {
			// Clearing both boxes stops values from a previous attempt from reappearing when the
			// row is shown again.
			NewCatName.Text = "";
			NewEngName.Text = "";
			AddNewControlsRow.Visible = ShowControls;
			CreateNewRow.Visible = !ShowControls;
		}


	}
}
