/*
 * Code-behind for the page shown after a successful registration; its only action is the ReSubmit
 * button, which sends the now signed-in user to /Forums/MyProfile.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using TorleTia.CompanySite.Web;
using TorleTia.WebModules.Accounts.Business;

namespace TorleTia.WebModules.Accounts.Web 
{
/// <summary>
///		RegistOK 的摘要说明。
/// </summary>
public class RegistOK : TorleTia.CompanySite.Web.SitePage 
{				
	protected System.Web.UI.WebControls.Button ReSubmit;
		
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
            this.ReSubmit.Click += new System.EventHandler(this.ReSubmit_Click);
            this.Load += new System.EventHandler(this.Page_Load);

    }
	#endregion
		
		
	private void ReSubmit_Click(object sender, System.EventArgs e)
	{
		// An absolute path, so the redirect works regardless of which folder serves this page.
		Response.Redirect ("/Forums/MyProfile.aspx");
	}
}
}
