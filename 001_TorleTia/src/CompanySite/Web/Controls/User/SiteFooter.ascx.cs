/*
 * Footer control that writes a fixed credit link into Literal1 on each load. It shows
 * HyperLinkManager only to signed-in users whose principal grants the product-manager permission.
 * For anyone else the link keeps whatever visibility the markup gives it.
 */
namespace TorleTia.CompanySite.Web.Controls.User
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.Accounts.Business;

	/// <summary>
	///		SiteFooter 的摘要说明。
	/// </summary>
	public abstract class SiteFooter : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManager;
		private void Page_Load(object sender, System.EventArgs e)
		{
			Literal1.Text = "<A href='http://www.sitedesigner.example' target='_blank'>Website Design </a>";
			
			// The IsAuthenticated test short-circuits first, so anonymous users never reach the
			// SitePrincipal cast. On pages derived from SitePage, SitePage_Load has already
			// replaced the principal with that type.
			if(Context.User.Identity.IsAuthenticated && ((SitePrincipal)Context.User).HasPermission(SiteRoles.ProductManager))
			{
				this.HyperLinkManager.Visible = true;
			}
		}
	
		

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
