/*
 * Lists news categories in a sortable grid where they can be added, renamed or deleted. Page_Load
 * turns away unauthenticated users and binds only on first load; each handler changes grid state
 * such as the edit index or sort and then calls BindGrid to reload every category.
 */
namespace TorleTia.WebModules.NewsManager.Web
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	
	using TorleTia.WebModules.NewsManager.Business;
	using TorleTia.CompanySite.Web;

	public class Categories : SitePage
	{
		protected System.Web.UI.WebControls.LinkButton AddNew, CancelAddNew;
		protected System.Web.UI.WebControls.DataGrid CatGrid;
		protected System.Web.UI.WebControls.Table TableNewCategory;
		protected System.Web.UI.WebControls.RequiredFieldValidator ValidateEditName, ValidateNewName;
		protected System.Web.UI.WebControls.TextBox EditCatName, NewCatName;
		protected System.Web.UI.WebControls.Button Create;
		protected System.Web.UI.WebControls.TableRow AddNewControlsRow, CreateNewRow;
		protected System.Web.UI.WebControls.Label AddNewError;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 检查用户是否通过检验
			if(!Context.User.Identity.IsAuthenticated)
				Response.Redirect("../../error.htm");
			
			if(!Page.IsPostBack)
				BindGrid();
		}

		protected void BindGrid()
		{
			DataView view = Category.GetCategories().Tables[0].DefaultView;
			// The sort expression lives in the grid's Attributes collection, which a WebControl
			// keeps in view state, so the last chosen sort survives postbacks; before any sort the
			// attribute is null and the source order is kept.
			if(CatGrid.Attributes["SortExpression"] != null)
				view.Sort = CatGrid.Attributes["SortExpression"];
			CatGrid.DataSource = view;
			CatGrid.DataBind();
		}

		protected void CatGrid_Sort(object sender, DataGridSortCommandEventArgs e)
		{
			AddNewError.Visible = false; ShowAddNewControls(false);
			// Edit mode is closed before re-sorting so the edit row does not land on a different
			// category once the rows move.
			CatGrid.EditItemIndex = -1;
			CatGrid.Attributes["SortExpression"] = e.SortExpression.ToString();
			BindGrid();
		}

		protected void CatGrid_Edit(object sender, DataGridCommandEventArgs e)
		{
			AddNewError.Visible = false; ShowAddNewControls(false);
			CatGrid.EditItemIndex = e.Item.ItemIndex;
			BindGrid();
		}

		protected void CatGrid_CancelEdit(object sender, DataGridCommandEventArgs e)
		{
			CatGrid.EditItemIndex = -1;
			BindGrid();
		}

		protected void CatGrid_Update(object sender, DataGridCommandEventArgs e)
		{
			// When a validator fails nothing is saved and the row stays in edit mode.
			if (IsValid) 
			{
				string name = ((TextBox) e.Item.FindControl("EditCatName")).Text;
				int catID = (int) CatGrid.DataKeys[e.Item.ItemIndex];		
				Category category = new Category (catID);
				category.NewsCateName = name;
				category.Update();

				CatGrid.EditItemIndex = -1;
				BindGrid();
			}
		}

		protected void CatGrid_Delete(object sender, DataGridCommandEventArgs e)
		{
			AddNewError.Visible = false; ShowAddNewControls(false);
			CatGrid.EditItemIndex = -1;
			
			int catID = (int) CatGrid.DataKeys[e.Item.ItemIndex];
			Category cat = new Category(catID);
			cat.Delete();
			BindGrid();
		}

		protected void AddNew_Click(object sender, System.EventArgs e)
		{		
			if (IsValid) 
			{
				string name = NewCatName.Text;

				Category category = new Category();
				// A negative result from Create shows the error label, yet the entry row is still
				// closed and the grid reloaded.
				if(category.Create(name) < 0)
				{
					AddNewError.Visible = true;
				}

				ShowAddNewControls(false);
				BindGrid();
			}
		}

		protected void CancelAddNew_Click(object sender, System.EventArgs e)
		{
			ShowAddNewControls(false);
		}

		protected void Create_Click(object sender, System.EventArgs e)
		{
			AddNewError.Visible = false;
			ShowAddNewControls(true);
			CatGrid.EditItemIndex = -1;
			BindGrid();			
		}

		/// <summary>
		/// The name box is cleared each time so reopening or cancelling starts empty;
		/// AddNewControlsRow and CreateNewRow are never visible together.
		/// </summary>
		protected void ShowAddNewControls(bool ShowControls)
		{
			NewCatName.Text = "";

			AddNewControlsRow.Visible = ShowControls;
			CreateNewRow.Visible = !ShowControls;
		}

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			InitializeComponent();
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
