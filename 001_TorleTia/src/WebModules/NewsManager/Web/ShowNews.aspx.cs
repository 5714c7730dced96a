/*
 * Shows one news category page by page with first, previous, next and last links, plus a login box
 * and a register link. Page_Load picks the category from the query string, defaulting to 1, on
 * every request because the field is not kept between postbacks. BindGrid fetches one page and the
 * total count, then sets the labels and enables or disables the paging links.
 */
namespace TorleTia.WebModules.NewsManager.Web
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	
	using TorleTia.WebModules.NewsManager.Business;
	using TorleTia.CompanySite.Web;
	using TorleTia.WebModules.Accounts.Business;

	/// <summary>
	///		Summary description for ShowNews.
	/// </summary>
	public class ShowNews : SitePage
	{
		private int newsCateID;
		protected System.Web.UI.WebControls.DataGrid NewsGrid;
		protected System.Web.UI.WebControls.LinkButton FirstPage;
		protected System.Web.UI.WebControls.LinkButton PreviousPage;
		protected System.Web.UI.WebControls.Label PageNumber;
		protected System.Web.UI.WebControls.Label lblTotalCount;
		protected System.Web.UI.WebControls.Label TotalPages;
		protected System.Web.UI.WebControls.LinkButton NextPage;
		protected System.Web.UI.WebControls.Label lbCate1;
		protected System.Web.UI.WebControls.Image NewsImg;
		protected System.Web.UI.WebControls.TextBox Body;
		protected System.Web.UI.HtmlControls.HtmlTable tbNews;
		protected System.Web.UI.WebControls.Label lbProjCate;
		protected System.Web.UI.WebControls.Label lbCate2;
		protected System.Web.UI.WebControls.LinkButton FirstPage1;
		protected System.Web.UI.WebControls.LinkButton PreviousPage1;
		protected System.Web.UI.WebControls.Label PageNumber1;
		protected System.Web.UI.WebControls.Label lblTotalCount1;
		protected System.Web.UI.WebControls.Label TotalPages1;
		protected System.Web.UI.WebControls.LinkButton NextPage1;
		protected System.Web.UI.WebControls.LinkButton LastPage1;
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox Password;
		protected System.Web.UI.WebControls.ImageButton btn_login;
		protected System.Web.UI.WebControls.ImageButton btn_register;
		protected System.Web.UI.WebControls.Label lbMessage;
		protected System.Web.UI.WebControls.TextBox TbSearch;
		protected System.Web.UI.WebControls.DropDownList DdlCategory;
		protected System.Web.UI.WebControls.ImageButton BtnSearch;
		protected System.Web.UI.WebControls.LinkButton LastPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString ["newsCateID"]==null)
			{
				this.newsCateID=1;
			}
			else
			{
				// A newsCateID that is not a whole number makes int.Parse throw.
				this.newsCateID=int.Parse(Request.QueryString ["newsCateID"]);
			}

			if(!IsPostBack)
			{
				BindGrid(1);
			}
		}


		/// <summary>
		/// 返回记录数和总页数
		/// </summary>
		/// <param name="pageNumber">从第几页开始</param>
		protected void BindGrid(int pageNumber)
		{		
			
			int count=0;
			// The count returned through the out parameter is shown as the total and drives the
			// page count below.
			DataView view = new Category(this.newsCateID).GetNews( pageNumber , out count).Tables[0].DefaultView;

			NewsGrid.DataSource = view;
			NewsGrid.DataBind();
			
			lblTotalCount.Text = count.ToString();
			PageNumber.Text = pageNumber.ToString();
			
			//计算页数
			int pageCount = (int)System.Math.Ceiling( count / 10.0);
			if( pageCount == 0)
				pageCount = 1;
			TotalPages.Text = pageCount.ToString();
			
			FirstPage.Enabled = ( pageNumber == 1) ? false : true;  //如果是第一页则禁用“ 第一页，上一页
			PreviousPage.Enabled = ( pageNumber == 1) ? false : true;
			
			NextPage.Enabled = ( pageNumber == pageCount ) ? false : true; //如果是最后一页则禁用“末页”，下一页“
			LastPage.Enabled = ( pageNumber == pageCount ) ? false : true;
		}

		
		protected void NewsGrid_PageChanged(object sender, CommandEventArgs e)
		{
			// The current page lives in the PageNumber label, whose text view state carries across
			// postbacks; an empty label stops paging.
			if( PageNumber.Text.Trim().Length == 0 )
				return;
			switch (e.CommandName)
			{
				case "FirstPage":
					PageNumber.Text = "1";
					break;
				case "PreviousPage":
					// Previous and Next shift the number by one; BindGrid disables them at either
					// end so the number stays between 1 and the page count.
					PageNumber.Text = (int.Parse(PageNumber.Text) - 1).ToString();
					break;
				case "NextPage":
					PageNumber.Text = (int.Parse(PageNumber.Text) + 1).ToString();
					break;
				case "LastPage":
					// Last jumps to the count shown in TotalPages, and an unknown command rebinds
					// the same page.
					PageNumber.Text = TotalPages.Text;
					break;
				default:
					break;
			}
			BindGrid( int.Parse(PageNumber.Text));
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			
			InitializeComponent();
			
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.btn_login.Click += new System.Web.UI.ImageClickEventHandler(this.btn_login_Click);
			this.btn_register.Click += new System.Web.UI.ImageClickEventHandler(this.btn_register_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btn_login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SitePrincipal sp = SitePrincipal.ValidateLogin(this.UserName.Text,this.Password.Text);

			// A null principal shows the error message and keeps the user on this page.
			if(sp==null)
			{
				this.lbMessage.Text="用户名或密码错误";
				this.lbMessage.Visible=true;
			}
			else
			{
				// Assigning Context.User only covers this request; the persistent forms cookie set
				// next signs the user in for later requests, and Redirect then ends the response.
				Context.User =  sp;

				//set cookies
				System.Web.Security.FormsAuthentication.SetAuthCookie(this.UserName.Text,true);
				Response.Redirect("Index.aspx");
			}		
		}

		private void btn_register_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The register page is addressed from the site root, unlike the relative redirect to
			// Index.aspx.
			Response.Redirect("/Users/Register.aspx");
		}
	}
}
