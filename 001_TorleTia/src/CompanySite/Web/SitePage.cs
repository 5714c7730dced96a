/*
 * Base page that swaps an authenticated request's principal for a SitePrincipal on load, so
 * derived pages can cast Context.User to that type. It also redirects any unhandled page error to
 * a static error page.
 */
namespace TorleTia.CompanySite.Web
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.Accounts.Business;

	/// <summary>
	/// SitePage 的摘要说明。
	/// </summary>
	public class SitePage : System.Web.UI.Page
	{
		#region Constructor
		public SitePage()
		{
		}
		#endregion

		#region Event Handling
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// This handler is subscribed during init. A derived OnInit that calls base first adds
			// its own Load handler after it, so the principal swap runs before derived load code
			// casts Context.User.
			this.Load += new EventHandler(SitePage_Load);
			this.Error += new EventHandler(SitePage_Error);
		}

		protected void SitePage_Error(object sender, EventArgs e)
		{
			HttpContext.Current.Response.Redirect("/err.htm");
		}

		private void SitePage_Load(object sender, EventArgs e)
		{
			// The type check leaves an already-replaced principal alone, and only the identity
			// name is carried into the new principal.
			if(Context.User.Identity.IsAuthenticated && !(Context.User is SitePrincipal))
			{
				SitePrincipal principal = new SitePrincipal(Context.User.Identity.Name);
				Context.User = principal;
			}
		}
		#endregion
	}
}
