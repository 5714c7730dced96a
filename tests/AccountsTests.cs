using System;
using TorleTia.WebModules.Accounts.Business;
using Xunit;

namespace TorleTia.Tests
{
	public class AccountsTests
	{
		[Fact]
		public void RegisterSignInAndPermissions()
		{
			string name = Db.Unique("acc");
			User user = new User();
			user.UserName = name;
			user.Password = "secret";
			user.EmailAddress = name + "@example.com";
			Assert.True(user.Create() > 0);

			User again = new User();
			again.UserName = name;
			again.Password = "other";
			again.EmailAddress = "other" + name + "@example.com";
			Assert.Equal(-100, again.Create());

			Assert.Null(SitePrincipal.ValidateLogin(name, "wrong"));
			SitePrincipal principal = SitePrincipal.ValidateLogin(name, "secret");
			Assert.Equal(name, principal.Identity.Name);
			Assert.False(principal.HasPermission(SiteRoles.ForumManager));

			Db.Grant(name, SiteRoles.ForumManager);
			Assert.True(SitePrincipal.ValidateLogin(name, "secret").HasPermission(SiteRoles.ForumManager));
		}
	}
}
