/*
 * Public product search page that lists products matching a search text and a category, ten per
 * page, with two identical sets of pager links and labels plus a login box. searchVar and
 * prodCateID are instance fields, so they start empty on every request. Page_Load fills them from
 * the query string on the first visit, and from TbSearch and DdlCategory on postbacks, before any
 * click handler runs. BindGrid fetches one page, then fills both pager sets and enables or
 * disables their links. The current page number survives postbacks only as the text of the
 * PageNumber label.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TorleTia.WebModules.Accounts.Business ;
using TorleTia.WebModules.ProductManager.Business;
using System.Web.Security ;

namespace TorleTia.WebModules.ProductManager.Web {
	/// <summary>
	/// ShowProduct 的摘要描述。
	/// </summary>
	public class ShowProduct : TorleTia.CompanySite.Web.SitePage {
		protected System.Web.UI.WebControls.HyperLink Hyperlink1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TbSearch;
		protected System.Web.UI.WebControls.DropDownList DdlCategory;
		protected System.Web.UI.WebControls.ImageButton BtnSearch;
		protected System.Web.UI.WebControls.DataGrid ProdGrid;
		protected System.Web.UI.WebControls.Label lbCate2;

		protected System.Web.UI.WebControls.LinkButton FirstPage1;
		protected System.Web.UI.WebControls.LinkButton PreviousPage1;
		protected System.Web.UI.WebControls.Label PageNumber1;
		protected System.Web.UI.WebControls.Label lblTotalCount1; 
		protected System.Web.UI.WebControls.Label TotalPages1;
		protected System.Web.UI.WebControls.LinkButton NextPage1;
		protected System.Web.UI.WebControls.LinkButton LastPage1;
		protected System.Web.UI.WebControls.Label lbCate1;

		protected System.Web.UI.WebControls.LinkButton FirstPage;
		protected System.Web.UI.WebControls.LinkButton PreviousPage;
		protected System.Web.UI.WebControls.Label PageNumber;
		protected System.Web.UI.WebControls.Label lblTotalCount; 
		protected System.Web.UI.WebControls.Label TotalPages;
		protected System.Web.UI.WebControls.LinkButton NextPage;
		protected System.Web.UI.WebControls.LinkButton LastPage;
		
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.TextBox LbProdDesc;

		protected System.Web.UI.WebControls.TextBox UserName; 
		protected System.Web.UI.WebControls.TextBox Password;
		protected System.Web.UI.WebControls.ImageButton btn_login;
		protected System.Web.UI.WebControls.ImageButton btn_register;
		protected System.Web.UI.WebControls.Label lbMessage;
		private string  searchVar;
		private int prodCateID;

		private void Page_Load(object sender, System.EventArgs e) {
			if (!IsPostBack) {

				DataView dataView = Category.GetCategories().Tables[0].DefaultView;
				DdlCategory.DataSource =dataView;
				DdlCategory.DataBind();

				// A searchVar or prodCateID in the URL preloads the search box and the dropdown,
				// so a link can open a ready-made search.
				if(Request.QueryString["searchVar"]==null)
					searchVar=TbSearch.Text.Trim();
				else
				{
					searchVar=Request.QueryString["searchVar"];
					TbSearch.Text=searchVar;
				}

				if(Request.QueryString["prodCateID"]==null)
					prodCateID=int.Parse(DdlCategory.SelectedValue.Trim());
				else
				{
					prodCateID=int.Parse(Request.QueryString["prodCateID"]);
					DdlCategory.SelectedIndex = DdlCategory.Items.IndexOf(DdlCategory.Items.FindByValue(prodCateID.ToString()));
				}

				BindGrid(1);
			}
			else
			{
				// Postback path: the values typed or picked now are used, not those from the
				// original URL.
				searchVar=TbSearch.Text.Trim();
				prodCateID=int.Parse(DdlCategory.SelectedValue.Trim());
			}
		}

		protected void BindGrid(int pageNumber) {
			int totalCount=0;

			// SearchProduct returns the rows of the requested page and reports the total match
			// count through totalCount.
			DataView dataView = new TorleTia.WebModules.ProductManager.Business.Product().SearchProduct(searchVar,prodCateID,pageNumber,out totalCount).Tables[0].DefaultView;

			ProdGrid.DataSource = dataView;
			ProdGrid.DataBind();

			lblTotalCount.Text = totalCount.ToString();
			lblTotalCount1.Text = totalCount.ToString();
			PageNumber.Text = pageNumber.ToString();
			PageNumber1.Text = pageNumber.ToString();
			// Page count assumes ten rows per page: 25 matches give ceil(2.5) = 3 pages. Zero
			// matches give 0, which is raised to 1 so the pager shows page 1 of 1.
			int numberOfPages = (int)Math.Ceiling(totalCount / 10.0);
			if( numberOfPages==0 ) numberOfPages=1;

			TotalPages.Text = numberOfPages.ToString();
			TotalPages1.Text = numberOfPages.ToString();

			// Links are disabled at the ends; for example, on page 3 of 3 Next and Last are off.
			// This keeps the pager from going below 1 or past the last page.
			FirstPage.Enabled = !( pageNumber == 1 );
			PreviousPage.Enabled = !( pageNumber == 1 );
			NextPage.Enabled = !( pageNumber == numberOfPages );
			LastPage.Enabled = !( pageNumber == numberOfPages );

			FirstPage1.Enabled = !( pageNumber == 1 );
			PreviousPage1.Enabled = !( pageNumber == 1 );
			NextPage1.Enabled = !( pageNumber == numberOfPages );
			LastPage1.Enabled = !( pageNumber == numberOfPages );
		}

		protected void ProdGrid_PageChanged(object sender, CommandEventArgs e) {
			// An empty label means no bind has happened yet, so there is no page to move from.
			if( PageNumber.Text.Trim().Length == 0) return;
			switch(e.CommandName) {
				case "FirstPage":
					PageNumber.Text = "1";
					PageNumber1.Text = "1";
					break;
				case "PreviousPage":
					// Each label is updated from its own text; the two stay equal because BindGrid
					// always writes the same number to both.
					PageNumber.Text = ( int.Parse(PageNumber.Text) - 1 ).ToString();
					PageNumber1.Text = ( int.Parse(PageNumber1.Text) - 1 ).ToString();
					break;
				case "NextPage":
					PageNumber.Text = ( int.Parse(PageNumber.Text) + 1 ).ToString();
					PageNumber1.Text = ( int.Parse(PageNumber1.Text) + 1 ).ToString();
					break;
				case "LastPage":
					PageNumber.Text = TotalPages.Text;
					PageNumber1.Text = TotalPages1.Text;
					break;
			}

			// Read again in case the search box or category changed since the last bind; the new
			// page is then fetched with the current criteria.
			searchVar=TbSearch.Text.Trim();
			prodCateID=int.Parse(DdlCategory.SelectedValue.Trim());

			BindGrid(int.Parse(PageNumber.Text));
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btn_login.Click += new System.Web.UI.ImageClickEventHandler(this.btn_login_Click);
			this.btn_register.Click += new System.Web.UI.ImageClickEventHandler(this.btn_register_Click);
			this.BtnSearch.Click += new System.Web.UI.ImageClickEventHandler(this.BtnSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void BtnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
			// A new search always starts from page one.
			BindGrid(1);
			
		}

		private void btn_login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// ValidateLogin yields null on bad credentials. On success Context.User is replaced
			// for the rest of this request, and a persistent cookie is issued before redirecting
			// to Index.aspx.
			SitePrincipal princ = SitePrincipal.ValidateLogin(UserName.Text, Password.Text);
			if (princ == null)
			{
				lbMessage.Text="用户名或密码错误";
				lbMessage.Visible=true;
			}
			else
			{
				Context.User = princ ;
				FormsAuthentication.SetAuthCookie(UserName.Text, true);
				Response.Redirect("Index.aspx");
			}
    
		}

		private void btn_register_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("/Users/Register.aspx");
		}

	}
}
