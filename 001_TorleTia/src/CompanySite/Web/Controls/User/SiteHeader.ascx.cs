/*
 * Header control whose only behaviour is GetAuthStatus, which hands markup the SiteURL value from
 * the application settings; its load handler does nothing.
 */
namespace TorleTia.CompanySite.Web.Controls.User
{
	using System;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.Accounts.Business;

	/// <summary>
	///		SiteHeader 的摘要说明。
	/// </summary>
	public abstract class SiteHeader : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public string GetAuthStatus()
		{
			// The setting is read again on every call, and the result is null when the SiteURL key
			// is absent from appSettings.
			string detURL = ConfigurationSettings.AppSettings["SiteURL"];
			return detURL;
			
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
