/*
 * Shows one news item picked by the newsID request parameter, next to a login box. Page_Load loads
 * the item and copies its title, formatted date and image name into private fields. Read-only
 * properties expose those fields, and the body goes into a text box. tbNews is then data-bound, so
 * binding expressions inside that table can read the properties. The login button checks the typed
 * credentials and, on success, issues a persistent forms-authentication cookie before redirecting.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TorleTia.WebModules.Accounts.Business;
using TorleTia.WebModules.NewsManager.Business;
using TorleTia.WebModules.ProductManager.Business;
using System.Web.Security;

namespace TorleTia.WebModules.NewsManager.Web
{
	/// <summary>
	/// ShowNews 的摘要描述。
	/// </summary>
	public class ViewNews : TorleTia.CompanySite.Web.SitePage
	{
		protected System.Web.UI.WebControls.TextBox Body;

		protected System.Web.UI.WebControls.Image NewsImg; 
		private string title;
		private string addedDate;
		private string imgUrl;
		#region Web Form 設計工具產生的程式碼
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox Password;
		protected System.Web.UI.WebControls.ImageButton btn_login;
		protected System.Web.UI.WebControls.ImageButton btn_register;
		protected System.Web.UI.WebControls.Label lbMessage;
		protected System.Web.UI.HtmlControls.HtmlTable tbNews;

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
		}
		private void InitializeComponent()
		{    
			this.btn_login.Click += new System.Web.UI.ImageClickEventHandler(this.btn_login_Click);
			this.btn_register.Click += new System.Web.UI.ImageClickEventHandler(this.btn_register_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		public string Title
		{
			get{ return title; }
		}
		public string AddedDate
		{
			get {return addedDate;}
		}
		public string ImageUrl
		{
			get {return imgUrl;}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Redirect ends the request here by default, so the parse below only runs when the
			// parameter is present; a non-numeric value makes int.Parse throw.
			if ( Request.Params["newsID"]==null)
			{
				Response.Redirect("ShowNews.aspx");
			}
			int newsID=int.Parse(Request.Params["NewsID"].ToString());

			Business.News news=new Business.News(newsID);
		
			title=news.Title;
			// Four-digit year and slash-separated date, then the hour without a leading zero on a
			// 24-hour clock.
			addedDate=string.Format("{0:yyyy/MM/dd H:mm:ss}",news.AddedDate);
			Body.Text=news.Body;
			imgUrl=news.ImageUrl;
			// The value "0" marks an item with no picture, and in that case NewsImg keeps the
			// visibility set in the markup.
			if(imgUrl!="0")
			{
				NewsImg.ImageUrl="/NewsPic/" + imgUrl;
				NewsImg.Visible=true;
			}

			// Must come after the fields are filled, otherwise binding expressions in the table
			// would read null values.
			tbNews.DataBind();
		}

		private void btn_login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// ValidateLogin yields null on bad credentials; on success Context.User is replaced
			// for the rest of this request, and the true argument below makes the cookie
			// persistent.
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
