/*
 * Drives the news module through Browser, which fetches and posts pages of the running site and
 * keeps the last Url and Html, and checks the stored rows with Db queries that take @p0
 * parameters. Each admin test signs in and posts in steps: first a command button that opens a
 * row, then the form aimed at a control in that row. Every step therefore depends on the page the
 * previous step left in the browser. Category and News objects build fixtures directly, and names
 * from Db.Unique are the markers the assertions look for in the pages and tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using TorleTia.WebModules.NewsManager.Business;
using Xunit;

namespace TorleTia.Tests
{
	/// <summary>
	/// The news admin pages, the public news pages and the rules of the news layers they rest on.
	/// </summary>
	public class NewsTests
	{
		/// <summary>
		/// Covers the category list: the sign-in check, an empty name, the order of the grid by
		/// creation and by name, renaming, and deleting.
		/// </summary>
		[Fact]
		public void CategoriesAreListedAddedRenamedSortedAndDeleted()
		{
			// A browser that never signed in is sent to the error page instead of the admin list.
			Browser visitor = new Browser();
			visitor.Get("/Admin/News/Categories.aspx");
			Assert.EndsWith("/error.htm", visitor.Url);

			Browser admin = Browser.SignedIn();
			admin.Get("/Admin/News/Categories.aspx");
			Assert.Contains("公司新闻", admin.Html);
			Assert.Contains("href=\"/Admin/News/News.aspx\"", admin.Html);
			// The 添加类别 post only opens the empty new-category row, so it must come before the post
			// that fills NewCatName and targets AddNew.
			admin.Post(new Dictionary<string, string> { { "Create", "添加类别" } });
			// The count is read before the empty submit, so the equal count after it shows that
			// the refused name inserted nothing.
			int before = Db.Number("SELECT COUNT(*) FROM News_Categories");
			Assert.Contains("style=\"color:Red;\">请输入类别名称", admin.Post(new Dictionary<string, string> { { "NewCatName", "" } }, "AddNew"));
			Assert.Equal(before, Db.Number("SELECT COUNT(*) FROM News_Categories"));

			string b = Db.Unique("b"), a = Db.Unique("a");
			// b is added before a, so the unsorted grid lists b first; after the 类别名称 header sort
			// a must lead, which needs a to sort before b by name.
			admin.Post(new Dictionary<string, string> { { "NewCatName", b } }, "AddNew");
			admin.Post(new Dictionary<string, string> { { "Create", "添加类别" } });
			admin.Post(new Dictionary<string, string> { { "NewCatName", a } }, "AddNew");
			Assert.True(admin.Html.IndexOf(b) < admin.Html.IndexOf(a));
			// Both texts are the header's, so the click lands on the sort link in the header row.
			admin.ClickInRow("类别名称", "类别名称");
			Assert.True(admin.Html.IndexOf(a) < admin.Html.IndexOf(b));

			admin.ClickInRow(b, "编辑");
			// admin.Field supplies the posted name of the EditCatName box in the row opened by 编辑,
			// so the new name c+b reaches the save.
			admin.ClickInRow(b, "保存", new Dictionary<string, string> { { admin.Field("EditCatName"), "c" + b } });
			Assert.Equal(1, Db.Number("SELECT COUNT(*) FROM News_Categories WHERE NewsCateName = @p0", "c" + b));
			// The row is found by its new name, so the delete also confirms that the rename was
			// shown.
			admin.ClickInRow("c" + b, "删除");
			Assert.DoesNotContain(b, admin.Html);
			Assert.Equal(0, Db.Number("SELECT COUNT(*) FROM News_Categories WHERE NewsCateName = @p0", "c" + b));
		}

		/// <summary>
		/// Covers the news grid of one category: the category picker, adding approved and pending
		/// items, approving by edit, deleting, sorting by title and paging.
		/// </summary>
		[Fact]
		public void NewsAreAddedReviewedEditedDeletedSortedAndPaged()
		{
			// A fresh category keeps the grid free of other tests' news, so the counts of p00 to
			// p10 below are exact.
			Category category = new Category();
			category.Create(Db.Unique("cat"));
			string page = "/Admin/News/News.aspx?NewsCateID=" + category.NewsCateID;
			Browser admin = Browser.SignedIn();
			admin.Get(page);
			// The dropdown opens on the category named by NewsCateID in the query string.
			Assert.Contains("selected=\"selected\" value=\"" + category.NewsCateID + "\"", admin.Html);
			// Choosing a value in CatDropDown posts back and redirects to the page with that id as
			// NewsCateID.
			admin.Post(new Dictionary<string, string> { { "CatDropDown", "1" } }, "CatDropDown");
			Assert.EndsWith("/News.aspx?NewsCateID=1", admin.Url);

			admin.Get(page);
			string approved = Db.Unique("ok"), pending = Db.Unique("wait");
			admin.Post(new Dictionary<string, string> { { "Create", "添加新闻" } });
			admin.Post(new Dictionary<string, string> { { "NewTitle", approved }, { "NewBody", "正文" } }, "AddNew");
			admin.Post(new Dictionary<string, string> { { "Create", "添加新闻" } });
			// NewApproved posted as null leaves the checkbox off, so this item is stored as
			// pending; the first item, posted without the field, lands in the approved list.
			admin.Post(new Dictionary<string, string> { { "NewTitle", pending }, { "NewBody", "正文" }, { "NewApproved", null } }, "AddNew");
			// An item added without a picture stores the text 0 as its ImageUrl.
			Assert.Equal("0", Db.Scalar("SELECT ImageUrl FROM News_Items WHERE Title = @p0", approved));
			Assert.Contains(approved, admin.Html);
			Assert.DoesNotContain(pending, admin.Html);
			// ShowPending switches the grid to unapproved items only, hiding the approved one.
			admin.Post(new Dictionary<string, string> { { "ShowNews", "ShowPending" } }, "ShowPending");
			Assert.Contains(pending, admin.Html);
			Assert.DoesNotContain(approved, admin.Html);

			admin.ClickInRow(pending, "编辑");
			// Saving with EditApproved on approves the item, so it drops out of the pending list
			// still on screen.
			admin.ClickInRow(pending, "保存", new Dictionary<string, string> {
				{ admin.Field("EditTitle"), "new" + pending }, { admin.Field("EditBody"), "新正文" }, { admin.Field("EditApproved"), "on" } });
			Assert.Equal(1, Db.Number("SELECT COUNT(*) FROM News_Items WHERE Title = @p0 AND Body = '新正文' AND Approved = 1", "new" + pending));
			Assert.DoesNotContain(pending, admin.Html);

			// Reloading returns the grid to its default approved list, where the approved item's
			// row can be found for 删除.
			admin.Get(page);
			admin.ClickInRow(approved, "删除");
			Assert.DoesNotContain(approved, admin.Html);
			Assert.Equal(0, Db.Number("SELECT COUNT(*) FROM News_Items WHERE Title = @p0", approved));

			// Eleven items p00 to p10 are zero-padded so title order matches number order: with
			// ten rows a page, sorting by 标题 leaves p00 to p09 on page 1 and p10 alone on page 2.
			for (int i = 0; i < 11; i++)
			{
				category.AddNews("p" + i.ToString("00"), "正文", 60, true, "0");
			}
			admin.Get(page);
			admin.Click("标题");
			Assert.Contains(">p00<", admin.Html);
			Assert.DoesNotContain(">p10<", admin.Html);
			// The pager link 2 opens the second page.
			admin.Click("2");
			Assert.Contains(">p10<", admin.Html);
			Assert.DoesNotContain(">p00<", admin.Html);
		}

		/// <summary>
		/// An uploaded picture is stored under a dated name and shown, while a non-picture and a
		/// picture that cannot be saved are each refused with no news row.
		/// </summary>
		[Fact]
		public void APictureIsSavedAndShownAndATextFileIsRefused()
		{
			byte[] png = Browser.Png();
			Category category = new Category();
			category.Create(Db.Unique("cat"));
			Browser admin = Browser.SignedIn();
			admin.Get("/Admin/News/News.aspx?NewsCateID=" + category.NewsCateID);
			string title = Db.Unique("pic");
			admin.Post(new Dictionary<string, string> { { "Create", "添加新闻" } });
			// The extra arguments send dot.png with the PNG bytes in the UploadedFile input, with
			// AddNew as the target.
			admin.Post(new Dictionary<string, string> { { "NewTitle", title }, { "NewBody", "正文" } }, "AddNew", "UploadedFile", "dot.png", png);
			string imageUrl = (string)Db.Scalar("SELECT ImageUrl FROM News_Items WHERE Title = @p0", title);
			// The stored name is the upload day as six yyMMdd digits followed by the client's file
			// name, so dot.png is kept as those digits plus dot.png.
			Assert.Equal(DateTime.Now.ToString("yyMMdd") + "dot.png", imageUrl);
			int newsID = Db.Number("SELECT NewsID FROM News_Items WHERE Title = @p0", title);
			// ViewNews renders the picture from /NewsPic/ plus the stored name, and that address
			// serves the file, whose bytes hold the text PNG.
			Assert.Contains("src=\"/NewsPic/" + imageUrl + "\"", admin.Get("/ViewNews.aspx?NewsID=" + newsID));
			Assert.Contains("PNG", admin.Get("/NewsPic/" + imageUrl));

			admin.Get("/Admin/News/News.aspx?NewsCateID=" + category.NewsCateID);
			admin.Post(new Dictionary<string, string> { { "Create", "添加新闻" } });
			admin.Post(new Dictionary<string, string> { { "NewTitle", "text" + title }, { "NewBody", "正文" } }, "AddNew", "UploadedFile", "note.txt", Encoding.UTF8.GetBytes("not a picture"));
			// A file that is no picture is refused with this message before any row is written.
			Assert.Contains("无效的图形格式", admin.Html);
			Assert.Equal(0, Db.Number("SELECT COUNT(*) FROM News_Items WHERE Title = @p0", "text" + title));

			// A picture that cannot be saved (its name too long for the folder) is reported, and no news is stored.
			admin.Get("/Admin/News/News.aspx?NewsCateID=" + category.NewsCateID);
			admin.Post(new Dictionary<string, string> { { "Create", "添加新闻" } });
			// Two hundred and fifty x's plus .png make a file name too long to save, so the upload
			// fails.
			admin.Post(new Dictionary<string, string> { { "NewTitle", "long" + title }, { "NewBody", "正文" } }, "AddNew", "UploadedFile", new string('x', 250) + ".png", png);
			Assert.Contains("新闻图片上载失败", admin.Html);
			Assert.Equal(0, Db.Number("SELECT COUNT(*) FROM News_Items WHERE Title = @p0", "long" + title));
		}

		/// <summary>
		/// The public list of one category: counts, ten links a page, newest first, pending items
		/// hidden, the pager, the default category and the login box.
		/// </summary>
		[Fact]
		public void ShowNewsPagesTheApprovedNewsOfItsCategory()
		{
			Category category = new Category();
			category.Create(Db.Unique("cat"));
			// Eleven items plus newest make 12 approved ones: the count label shows 12, ten a page
			// gives 2 pages, and page 2 holds 12 - 10 = 2 links.
			for (int i = 0; i < 11; i++)
			{
				category.AddNews(Db.Unique("show"), "正文", 60, true, "0");
			}
			News newest = category.AddNews(Db.Unique("newest"), "正文", 60, true, "0");
			// The pending item is stored but must appear on neither page.
			News hidden = category.AddNews(Db.Unique("hidden"), "正文", 60, false, "0");

			Browser browser = new Browser();
			string html = browser.Get("/ShowNews.aspx?newsCateID=" + category.NewsCateID);
			Assert.Contains("<span id=\"lblTotalCount\">12</span>", html);
			Assert.Contains("<span id=\"TotalPages\">2</span>", html);
			Assert.Equal(10, Regex.Matches(html, "href='ViewNews.aspx\\?NewsID=").Count);
			// newest, added last among the approved items, is on page 1, so the list runs newest
			// first.
			Assert.Contains("href='ViewNews.aspx?NewsID=" + newest.ID + "'>" + newest.Title + "</a>", html);
			Assert.DoesNotContain(hidden.Title, html);
			// 末页 jumps to the last page, 首页 back to the first and 下一页 one page on.
			browser.Click("末页");
			Assert.Contains("<span id=\"PageNumber\">2</span>", browser.Html);
			Assert.Equal(2, Regex.Matches(browser.Html, "href='ViewNews.aspx\\?NewsID=").Count);
			browser.Click("首页");
			Assert.Contains(newest.Title, browser.Html);
			browser.Click("下一页");
			Assert.Contains("<span id=\"PageNumber\">2</span>", browser.Html);
			Assert.DoesNotContain(newest.Title, browser.Html);

			// Without a category the list is of category 1.
			News first = new Category(1).AddNews(Db.Unique("one"), "正文", 60, true, "0");
			Assert.Contains(first.Title, browser.Get("/ShowNews.aspx"));
			Assert.DoesNotContain(newest.Title, browser.Html);
			// Repeats the shared login-box checks on this page.
			SiteTests.LoginBoxWorks("/ShowNews.aspx");
		}

		/// <summary>
		/// The detail page of one news item, and its redirect when the item id is absent.
		/// </summary>
		[Fact]
		public void ViewNewsShowsOneItemOrGoesBackToTheList()
		{
			Browser browser = new Browser();
			browser.Get("/ViewNews.aspx");
			// Without NewsID the page redirects to the public list.
			Assert.EndsWith("/ShowNews.aspx", browser.Url);

			News news = new Category(1).AddNews(Db.Unique("view"), "新闻正文", 60, true, "0");
			string html = browser.Get("/ViewNews.aspx?NewsID=" + news.ID);
			Assert.Contains("<h1>" + news.Title + "</h1>", html);
			// The added date is shown in the yyyy/MM/dd H:mm:ss form, with the hour not padded.
			Assert.Contains(news.AddedDate.ToString("yyyy/MM/dd H:mm:ss"), html);
			// The body sits inside a textarea, so the test looks for it just before the closing
			// tag.
			Assert.Contains("新闻正文</textarea>", html);
			// ImageUrl 0 means no picture, so no img tag is rendered.
			Assert.DoesNotContain("<img", html);

			SiteTests.LoginBoxWorks("/ViewNews.aspx?NewsID=" + news.ID);
		}

		[Fact]
		public void HomePageHeadlinesLinkTheEightNewestApprovedNews()
		{
			Category one = new Category(1);
			List<News> added = new List<News>();
			for (int i = 0; i < 9; i++)
			{
				added.Add(one.AddNews(Db.Unique("head"), "正文", 60, true, "0"));
			}
			News pending = one.AddNews(Db.Unique("head"), "正文", 60, false, "0");
			string html = new Browser().Get("/Index.aspx");
			// The headline links count exactly eight, the newest eight approved items.
			Assert.Equal(8, Regex.Matches(html, "href='/ViewNews.aspx\\?NewsID=").Count);
			Assert.Contains("href='/ViewNews.aspx?NewsID=" + added[8].ID + "'>" + added[8].Title + "</a>", html);
			Assert.Contains(added[1].Title, html);
			// added[0] is the oldest of the nine and is the one pushed off the list.
			Assert.DoesNotContain(added[0].Title, html);
			Assert.DoesNotContain(pending.Title, html);
			Assert.Contains("href=\"/ShowNews.aspx\"", html);
		}

		/// <summary>
		/// Checks the business layer directly: which rows each list query returns, body abstracts,
		/// details, update and delete.
		/// </summary>
		[Fact]
		public void ApprovedAgainstPendingAbstractsAndTopNum()
		{
			Category category = new Category();
			category.Create(Db.Unique("cat"));
			// A 200-character body shows whether list rows cut it short.
			string longBody = new string('长', 200);
			News approved = category.AddNews("approved", longBody, 60, true, "0");
			News pending = category.AddNews("pending", "短", 60, false, "0");
			category.AddNews("pending2", "短", 60, false, "0");

			// GetAdminNews(true, 0) returns the approved item only, with its body cut to 150
			// characters.
			DataTable approvedRows = category.GetAdminNews(true, 0).Tables[0];
			Assert.Single(approvedRows.Rows);
			Assert.Equal(approved.ID, (int)approvedRows.Rows[0]["NewsID"]);
			Assert.Equal(150, approvedRows.Rows[0]["Body"].ToString().Length);
			// GetAdminNews(0) returns the two pending items, newest first, so pending2, added
			// last, is row 0.
			DataTable pendingRows = category.GetAdminNews(0).Tables[0];
			Assert.Equal(2, pendingRows.Rows.Count);
			Assert.Equal("pending2", pendingRows.Rows[0]["Title"]);
			// With one approved and two pending items, the argument 1 yields a single row, as does
			// GetNewsTopline(8).
			Assert.Single(category.GetAdminNews(1).Tables[0].Rows);
			Assert.Single(category.GetNewsTopline(8).Tables[0].Rows);

			// The details keep the whole body; an update and a delete each report their one row.
			News loaded = new News(approved.ID);
			Assert.Equal(longBody, loaded.Body);
			Assert.True(loaded.Approved);
			loaded.Approved = false;
			loaded.ExpireDate = 30;
			// Update returns true when it changes one row; unapproving moves the item into the
			// pending list, which grows from 2 to 3.
			Assert.True(loaded.Update());
			Assert.Equal(30, new News(approved.ID).ExpireDate);
			Assert.Equal(3, category.GetAdminNews(0).Tables[0].Rows.Count);
			// Delete returns true for its one row and resets ID to -1, and the pending count drops
			// back to 2.
			Assert.True(pending.Delete());
			Assert.Equal(-1, pending.ID);
			Assert.Equal(2, category.GetAdminNews(0).Tables[0].Rows.Count);
		}
	}
}
