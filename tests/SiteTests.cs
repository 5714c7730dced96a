/*
 * Checks the public pages, the login box that each of them carries, registration, the login page
 * and user administration, each through a Browser kept across requests. LoginBoxWorks is the
 * shared check that the news and product tests also call with their own pages. Accounts are made
 * with Db.NewUser, and these tests sign them in with the password secret and expect their address
 * to be the name followed by @example.com. SitePrincipal.ValidateLogin confirms against the
 * account store what the pages changed.
 */
using System.Collections.Generic;
using TorleTia.WebModules.Accounts.Business;
using Xunit;

namespace TorleTia.Tests
{
	/// <summary>
	/// The public pages and the account pages, as a user runs them from the started site.
	/// </summary>
	public class SiteTests
	{
		/// <summary>
		/// The login box of a page: a wrong password is refused, the right one signs in and returns to
		/// Index.aspx, the register button goes to the register page.
		/// </summary>
		internal static void LoginBoxWorks(string page)
		{
			// A fresh account so failed and passing logins do not touch other tests' users.
			string name = Db.NewUser();
			Browser browser = new Browser();
			browser.Get(page);
			// The login box is an image button, so the click is posted as btn_login.x and
			// btn_login.y.
			Assert.Contains("用户名或密码错误", browser.Post(new Dictionary<string, string> {
				{ "UserName", name }, { "Password", "wrong" }, { "btn_login.x", "1" }, { "btn_login.y", "1" } }));
			browser.Post(new Dictionary<string, string> { { "UserName", name }, { "Password", "secret" }, { "btn_login.x", "1" }, { "btn_login.y", "1" } });
			// A right password lands on the home page whatever page held the box.
			Assert.EndsWith("/Index.aspx", browser.Url);
			// The page is fetched again so the register click posts from it rather than from
			// Index.aspx.
			browser.Get(page);
			browser.Post(new Dictionary<string, string> { { "btn_register.x", "1" }, { "btn_register.y", "1" } });
			Assert.EndsWith("/Users/Register.aspx", browser.Url);
		}

		[Fact]
		public void HomePageHasHeaderLoginBoxAndFooter()
		{
			Browser browser = new Browser();
			string html = browser.Get("/Index.aspx");
			Assert.Contains("ShowNews.aspx\">新闻</a>", html);
			Assert.Contains("name=\"btn_login\"", html);
			Assert.Contains("Website Design", html);
			// A visitor who has not signed in gets no product admin link in the footer.
			Assert.DoesNotContain("产品管理", html);
			// A name longer than the column is cut to the parameter's size and refused as unknown.
			Assert.Contains("用户名或密码错误", browser.Post(new Dictionary<string, string> {
				{ "UserName", new string('x', 55) }, { "Password", "secret" }, { "btn_login.x", "1" }, { "btn_login.y", "1" } }));
		}

		[Fact]
		public void LoginBoxSignsInOnEveryPublicPage()
		{
			// Each public page carries the same login box, so each one runs the shared check.
			foreach (string page in new[] { "/Index.aspx", "/AboutUs.aspx", "/ContactUs.aspx", "/Link.aspx", "/Sitemap.aspx" })
			{
				LoginBoxWorks(page);
			}
		}

		[Fact]
		public void InformationPagesOpen()
		{
			Browser browser = new Browser();
			// Browser.Root is the running site's root, which the contact and link pages print
			// followed by a slash.
			Assert.Contains("关于我们</h1>", browser.Get("/AboutUs.aspx"));
			Assert.Contains("Users/Register.aspx", browser.Get("/Sitemap.aspx"));
			Assert.Contains("网址：" + Browser.Root + "/", browser.Get("/ContactUs.aspx"));
			Assert.Contains("<p>" + Browser.Root + "/</p>", browser.Get("/Link.aspx"));
			Assert.Contains("产品展示", browser.Get("/News/ShowProduct.aspx"));
			// An address that is no page gets the application's error text, without the error's details.
			Assert.Contains("Application Error", browser.Get("/NoSuchPage.aspx"));
			Assert.DoesNotContain("Stack Trace", browser.Html);
		}

		/// <summary>
		/// The register page: browser-side validators, a taken name, success and the step to the
		/// profile.
		/// </summary>
		[Fact]
		public void RegisterSignsTheNewUserInOrShowsATakenName()
		{
			string name = Db.NewUser();
			Browser browser = new Browser();
			browser.Get("/Users/Register.aspx");
			// The validators run in the browser: required fields, the e-mail format, matching passwords.
			Assert.Contains("FirstRequired.evaluationfunction = \"RequiredFieldValidatorEvaluateIsValid\"", browser.Html);
			Assert.Contains("EmailAddressRegExp.controltovalidate = \"EmailAddress\"", browser.Html);
			Assert.Contains("AddPasswordsAValidator.controltocompare = \"Password\"", browser.Html);
			Dictionary<string, string> form = new Dictionary<string, string> {
				{ "UserName", name }, { "Password", "pw" }, { "NewPasswordConfirm", "pw" }, { "EmailAddress", "new" + name + "@example.com" }, { "Submit", "注册" } };
			// The name already belongs to an account, so the form is refused with this message.
			Assert.Contains("该用户名或邮箱已经存在", browser.Post(form));

			// The same form with a new name registers and goes on to RegistOK.aspx.
			form["UserName"] = "new" + name;
			browser.Post(form);
			Assert.EndsWith("/Users/RegistOK.aspx", browser.Url);
			// The new account signs in with its password pw.
			Assert.NotNull(SitePrincipal.ValidateLogin("new" + name, "pw"));
			browser.Post(new Dictionary<string, string> { { "ReSubmit", "填写会员资料" } });
			Assert.Contains("/Forums/MyProfile.aspx", browser.Url);
		}

		[Fact]
		public void LoginPageShowsItsMessagesAndReturnsToTheReferrer()
		{
			Browser browser = new Browser();
			// Each ShowError value 1 to 3 has its own message, and the page without it shows the
			// general one.
			Assert.Contains("你已经是注册过了的会员，请登录。", browser.Get("/Users/Login.aspx?ShowError=1"));
			Assert.Contains("你无足够的权限进入该页，请登录。", browser.Get("/Users/Login.aspx?ShowError=2"));
			Assert.Contains("登录失败，请先注册或重新登录。", browser.Get("/Users/Login.aspx?ShowError=3"));
			Assert.Contains("需要“登录”后才能继续", browser.Get("/Users/Login.aspx"));

			string name = Db.NewUser();
			// A failed sign-in page repeats the name ahead of 登录失败.
			Assert.Contains(name + "登录失败", browser.SignIn(name, "wrong"));
			// Visiting AboutUs.aspx first makes it the referrer of the login page, which returns
			// there after success.
			browser.Get("/AboutUs.aspx");
			browser.Get("/Users/Login.aspx");
			browser.Post(new Dictionary<string, string> { { "UserName", name }, { "Password", "secret" }, { "Submit", "登录" } });
			Assert.EndsWith("/AboutUs.aspx", browser.Url);

			// Opened with no referrer, or from another site's page, the login goes on to the home page.
			foreach (string referrer in new[] { null, Browser.Root.Replace("127.0.0.1", "localhost") + "/AboutUs.aspx" })
			{
				// With no referrer, or with localhost, another host name for the same machine that
				// counts as another site, sign-in goes on to Index.aspx.
				browser.Url = referrer;
				browser.SignIn(name, "secret");
				Assert.Equal(Browser.Root + "/Index.aspx", browser.Url);
			}
		}

		[Fact]
		public void FooterLinksTheProductAdminOnlyForAProductManager()
		{
			Browser manager = Browser.SignedIn(SiteRoles.ProductManager);
			Assert.Contains("产品管理", manager.Get("/Index.aspx"));

			Browser user = Browser.SignedIn();
			Assert.DoesNotContain("产品管理", user.Get("/Index.aspx"));
		}

		[Fact]
		public void UserAdministration()
		{
			Browser refused = Browser.SignedIn();
			refused.Get("/Admin/Users/Users.aspx");
			// A plain signed-in user is refused just like a visitor.
			Assert.EndsWith("/error.htm", refused.Url);
			Browser visitor = new Browser();
			visitor.Get("/Admin/Users/Users.aspx");
			Assert.EndsWith("/error.htm", visitor.Url);

			string someone = Db.NewUser();
			Browser admin = Browser.SignedIn(100);
			admin.Get("/Admin/Users/Users.aspx");
			Assert.Contains("新闻类别", admin.Html);
			// The search matches the name, the full e-mail address, and nothing for an unknown
			// name.
			admin.Post(new Dictionary<string, string> { { "TbUsers", someone }, { "BtnSearch", "查找" } });
			Assert.Contains(someone + "@example.com", admin.Html);
			admin.Post(new Dictionary<string, string> { { "TbUsers", someone + "@example.com" }, { "BtnSearch", "查找" } });
			Assert.Contains(someone + "@example.com", admin.Html);
			admin.Post(new Dictionary<string, string> { { "TbUsers", "nobody" + someone }, { "BtnSearch", "查找" } });
			Assert.DoesNotContain(someone + "@example.com", admin.Html);

			admin.Post(new Dictionary<string, string> { { "TbUsers", someone }, { "BtnSearch", "查找" } });
			admin.Click("编辑");
			// Renaming and changing the password together leave the account signing in under the
			// new pair.
			admin.Click("保存", new Dictionary<string, string> { { admin.Field("EditUserName"), "x" + someone }, { admin.Field("EditPassword"), "changed" } });
			Assert.NotNull(SitePrincipal.ValidateLogin("x" + someone, "changed"));

			// Another user's name is not taken over: both users go on signing in.
			string other = Db.NewUser();
			admin.Post(new Dictionary<string, string> { { "TbUsers", other }, { "BtnSearch", "查找" } });
			admin.Click("编辑");
			// Saving another user under the name already taken must leave both accounts signing in
			// with their old passwords.
			admin.Click("保存", new Dictionary<string, string> { { admin.Field("EditUserName"), "x" + someone } });
			Assert.NotNull(SitePrincipal.ValidateLogin(other, "secret"));
			Assert.NotNull(SitePrincipal.ValidateLogin("x" + someone, "changed"));

			// 20 users a page; the 用户名 header sorts by name, and a search starts on the first page.
			string token = Db.Unique("g");
			// 'u' - i runs from u down to a (117 - 20 = 97), so token+u is made first and token+a
			// last of the 21.
			for (int i = 0; i < 21; i++)
			{
				Db.NewUser(token + (char)('u' - i));
			}
			admin.Post(new Dictionary<string, string> { { "TbUsers", token }, { "BtnSearch", "查找" } });
			// Twenty a page in creation order: u, the first made, is on page 1 and a, the
			// twenty-first, on page 2.
			Assert.Contains(token + "u@", admin.Html);
			Assert.DoesNotContain(token + "a@", admin.Html);
			// The 用户名 header sorts by name, which brings a to page 1 and pushes u to page 2.
			admin.Click("用户名");
			Assert.Contains(token + "a@", admin.Html);
			Assert.DoesNotContain(token + "u@", admin.Html);
			// The next-page link's text is the HTML entity for >, so the click matches it as
			// written.
			admin.Click("&gt;");
			Assert.Contains(token + "u@", admin.Html);
			// The search is for a single user, so other appears only if the new search went back
			// to page 1 instead of staying on page 2.
			admin.Post(new Dictionary<string, string> { { "TbUsers", other }, { "BtnSearch", "查找" } });
			Assert.Contains(other + "@example.com", admin.Html);
		}
	}
}
