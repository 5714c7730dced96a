namespace TorleTia.WebModules.Accounts.Business
{
	/// <summary>
	/// The permission numbers that the pages check with SitePrincipal.HasPermission.
	/// </summary>
	public sealed class SiteRoles
	{
		public const int ProductManager = 300;
		public const int ForumManager = 400;
	}
}
