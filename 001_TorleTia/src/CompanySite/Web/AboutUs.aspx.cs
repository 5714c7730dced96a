/*
 * Serves a page whose only behaviour is the sidebar login form it shares with the other site
 * pages. btn_login_Click checks the typed name and password through SitePrincipal.ValidateLogin
 * and shows an error in lbMessage on failure. On success it issues a persistent
 * forms-authentication cookie and redirects to Index.aspx. btn_register_Click sends the visitor to
 * the registration page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TorleTia.WebModules.Accounts.Business;
namespace TorleTia.CompanySite.Web 
{
/// <summary>
///		AboutUs 的摘要说明。
/// </summary>
public class AboutUs : TorleTia.CompanySite.Web.SitePage 
{

	protected System.Web.UI.WebControls.ImageButton btn_login;
	protected System.Web.UI.WebControls.TextBox UserName;
	protected System.Web.UI.WebControls.TextBox Password;
	protected System.Web.UI.WebControls.ImageButton btn_register;
	protected System.Web.UI.WebControls.Label lbMessage;
		
	private void Page_Load(object sender, System.EventArgs e)
	{
		// 在此处放置初始化页的用户代码
	}

	#region Web Form Designer generated code
	protected override void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		base.OnInit(e);
	}
		
	/// <summary>
	///		设计器支持所需的方法 - 不要使用代码编辑器修改
	///		此方法的内容。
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
		// ValidateLogin returns null when the name or password doesn't match, and null is the only
		// failure signal checked here.
		SitePrincipal u = SitePrincipal.ValidateLogin(UserName.Text,Password.Text);
		if(u==null)
		{
			lbMessage.Text="用户名或密码错误";
			lbMessage.Visible = true;
			return;
		}
		this.Context.User = u;	
		
		System.Web.Security.FormsAuthentication.SetAuthCookie(UserName.Text,true);
		Response.Redirect("Index.aspx");
		
	}
	
	private void btn_register_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		Response.Redirect("/Users/Register.aspx");
	}
}
}
