/*
 * Drives the product module: the category and product admin grids, picture uploads, the public
 * search list, the detail page and the home headlines. Browser keeps the last page between calls,
 * so each test is a chain of requests whose order matters. Db queries and Category or Product
 * objects built by id check what the pages stored. Product.Create and NewCategory return the new
 * row's id, which the tests put into query strings, dropdown values and later loads. Names carry a
 * Db.Unique token that the regular expressions and Contains checks look for in the pages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using TorleTia.WebModules.ProductManager.Business;
using Xunit;

namespace TorleTia.Tests
{
	/// <summary>
	/// The product pages as a user runs them from the started site, and the rules of the product
	/// business and data classes that they rest on.
	/// </summary>
	public class ProductsTests
	{
		/// <summary>
		/// Returns the id that Category.Create reports, so callers can use it in query strings,
		/// dropdown values and loads.
		/// </summary>
		private static int NewCategory(string name)
		{
			return new Category().Create(name);
		}

		/// <summary>
		/// The category grid: the sign-in check, an empty name, ordering, renaming and deleting.
		/// </summary>
		[Fact]
		public void CategoryAdministration()
		{
			Browser visitor = new Browser();
			visitor.Get("/Admin/Products/Cate.aspx");
			Assert.EndsWith("/error.htm", visitor.Url);

			Browser admin = Browser.SignedIn();
			admin.Get("/Admin/Products/Cate.aspx");
			Assert.Contains("/Admin/Products/Product.aspx", admin.Html);
			// 新增类别 opens the new row, so the following posts can reach its AddNew button.
			admin.Post(new Dictionary<string, string> { { "Create", "新增类别" } });
			// An empty name is refused by its validator.
			admin.Post(new Dictionary<string, string> { { "NewCatName", "" } }, "AddNew");
			Assert.Contains("请输入类别名称", admin.Html);
			// COUNT(*) comes back here as a boxed long, so the expected value is 0L; an int 0
			// would not equal it.
			Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM Shop_Categories WHERE ProdCateName = ''"));

			// The literal a and b prefixes set the name order: b is added first, so it leads by
			// creation, and a leads once sorted by name.
			string b = "b" + Db.Unique("p"), a = "a" + Db.Unique("p");
			admin.Post(new Dictionary<string, string> { { "NewCatName", b } }, "AddNew");
			admin.Post(new Dictionary<string, string> { { "Create", "新增类别" } });
			admin.Post(new Dictionary<string, string> { { "NewCatName", a } }, "AddNew");
			Assert.Contains(b, admin.Html);
			Assert.True(admin.Html.IndexOf(b) < admin.Html.IndexOf(a));
			admin.Click("类别名称");
			Assert.True(admin.Html.IndexOf(a) < admin.Html.IndexOf(b));

			// The id is read before the rename so the row can still be loaded after its name
			// changes.
			int id = Db.Number("SELECT ProdCateID FROM Shop_Categories WHERE ProdCateName = @p0", a);
			admin.ClickInRow(a, "编辑");
			admin.ClickInRow(a, "保存", new Dictionary<string, string> { { admin.Field("EditCatName"), "x" + a } });
			Assert.Equal("x" + a, new Category(id).ProdCateName);
			Assert.Contains("x" + a, admin.Html);

			admin.ClickInRow("x" + a, "删除");
			Assert.DoesNotContain("x" + a, admin.Html);
			// Loading an id that no longer exists leaves ID at -1.
			Assert.Equal(-1, new Category(id).ID);
		}

		[Fact]
		public void ProductAdministration()
		{
			string token = Db.Unique("p");
			int cate = NewCategory("c" + token);
			// Creating and deleting gone puts a gap between the ids of cate and other, so the edit
			// test below can tell a dropdown's position from its value.
			new Category(NewCategory("gone")).Delete();
			int other = NewCategory("o" + token);
			Browser admin = Browser.SignedIn();
			admin.Get("/Admin/Products/Product.aspx");
			// Choosing a category redirects to the grid with that id as ProdCateID.
			admin.Post(new Dictionary<string, string> { { "CatDropDown", cate.ToString() } }, "CatDropDown");
			Assert.EndsWith("/Admin/Products/Product.aspx?ProdCateID=" + cate, admin.Url);

			admin.Post(new Dictionary<string, string> { { "Create", "新增产品" } });
			// Here AddNew is posted as a plain submit field, not as a postback target.
			admin.Post(new Dictionary<string, string> { { "NewProdName", "n" + token }, { "NewProdDesc", "desc" }, { "AddNew", "添加" } });
			int id = Db.Number("SELECT ProdID FROM Shop_Products WHERE ProdName = @p0", "n" + token);
			Product product = new Product(id);
			Assert.Equal(cate, product.ProdCateID);
			// A product added without a picture stores the text 0 as PictUrl.
			Assert.Equal("0", product.PictUrl);
			Assert.Contains("n" + token, admin.Html);

			// The search box lists the products whose name or description holds the text.
			admin.Get("/Admin/Products/Product.aspx");
			Assert.DoesNotContain("n" + token, admin.Html);
			admin.Post(new Dictionary<string, string> { { "ProdSearchStr", token }, { "BtnSearch", "查找" } });
			Assert.Contains("n" + token, admin.Html);

			// Edit: the category picked in the row is stored (a deleted category leaves a gap in the ids).
			admin.ClickInRow("n" + token, "编辑");
			admin.ClickInRow("n" + token, "保存", new Dictionary<string, string> {
				{ admin.Field("EditProdName"), "e" + token }, { admin.Field("EditProdDesc"), "new desc" }, { admin.Field("EditProdCate"), other.ToString() } });
			product = new Product(id);
			// Comparing the four fields as one array reports every mismatch in a single failure.
			Assert.Equal(new object[] { other, "e" + token, "new desc", "0" }, new object[] { product.ProdCateID, product.ProdName, product.ProdDesc, product.PictUrl });
			// The edit row starts on the product's own category, so a new name alone keeps it.
			admin.ClickInRow("e" + token, "编辑");
			admin.ClickInRow("e" + token, "保存", new Dictionary<string, string> { { admin.Field("EditProdName"), "r" + token } });
			Assert.Equal(other, new Product(id).ProdCateID);

			admin.ClickInRow("r" + token, "删除");
			Assert.DoesNotContain("r" + token, admin.Html);
			// The product's row is gone from the table as well as from the grid.
			Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM Shop_Products WHERE ProdID = @p0", id));

			// A product deleted while its row is being edited is not saved, and the list goes on.
			int gone = new Product().Create(cate, "g" + token, "", "0");
			admin.Get("/Admin/Products/Product.aspx?ProdCateID=" + cate);
			admin.ClickInRow("g" + token, "编辑");
			new Product(gone).Delete();
			admin.ClickInRow("g" + token, "保存");
			Assert.EndsWith("/Admin/Products/Product.aspx?ProdCateID=" + cate, admin.Url);
			Assert.DoesNotContain("g" + token, admin.Html);

			// Paging (10 a page) and sorting.
			for (int i = 0; i < 11; i++)
			{
				// Eleven products sa to sk, created in that order.
				new Product().Create(cate, "s" + (char)('a' + i) + token, "", "0");
			}
			admin.Get("/Admin/Products/Product.aspx?ProdCateID=" + cate);
			// Ten a page and newest first, so page 1 holds sb to sk and the oldest, sa, waits
			// alone on page 2.
			Assert.Equal(10, Regex.Matches(admin.Html, "s[a-k]" + token).Count);
			Assert.DoesNotContain("sa" + token, admin.Html);
			admin.Click("2");
			Assert.Contains("sa" + token, admin.Html);
			Assert.Single(Regex.Matches(admin.Html, "s[a-k]" + token));
			// Sorted by name, the second page holds the last name, not the oldest product.
			admin.Click("产品名称");
			Assert.Contains("sk" + token, admin.Html);
			Assert.DoesNotContain("sa" + token, admin.Html);
		}

		/// <summary>
		/// Uploads on adding and on editing a product: text files are refused and pictures are
		/// stored and served.
		/// </summary>
		[Fact]
		public void PictureCheck()
		{
			string token = Db.Unique("p");
			int cate = NewCategory("c" + token);
			Browser admin = Browser.SignedIn();
			admin.Get("/Admin/Products/Product.aspx?ProdCateID=" + cate);
			admin.Post(new Dictionary<string, string> { { "Create", "新增产品" } });
			// A null target posts without a postback target, and note.txt goes into the
			// UploadedFile1 input.
			admin.Post(new Dictionary<string, string> { { "NewProdName", "t" + token }, { "AddNew", "添加" } },
				null, "UploadedFile1", "note.txt", Encoding.UTF8.GetBytes("not a picture"));
			Assert.Contains("无效的图形格式", admin.Html);
			Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM Shop_Products WHERE ProdName = @p0", "t" + token));

			admin.Post(new Dictionary<string, string> { { "NewProdName", "n" + token }, { "AddNew", "添加" } },
				null, "UploadedFile1", "pic.png", Browser.Png());
			Assert.DoesNotContain("无效的图形格式", admin.Html);
			string pict = (string)Db.Scalar("SELECT PictUrl FROM Shop_Products WHERE ProdName = @p0", "n" + token);
			// The stored PictUrl ends with the client's file name.
			Assert.EndsWith("pic.png", pict);
			// Read as text, the PNG's first byte 0x89 turns into U+FFFD, which is put back before
			// checking the signature.
			Assert.StartsWith("\u0089PNG", new Browser().Get("/ProdPic/" + pict).Replace('\uFFFD', '\u0089'));

			// A new picture in the grid's edit row replaces it; a text file there is refused.
			admin.ClickInRow("n" + token, "编辑");
			// admin.Target gives the save button of that product's row; the file goes into that
			// row's UploadedFile3 input.
			admin.Post(null, admin.Target("保存", "n" + token), admin.Field("UploadedFile3"), "note.txt", Encoding.UTF8.GetBytes("text"));
			Assert.Contains("无效的图形格式", admin.Html);
			// The refused upload leaves the earlier picture name in place.
			Assert.Equal(pict, (string)Db.Scalar("SELECT PictUrl FROM Shop_Products WHERE ProdName = @p0", "n" + token));
			admin.Post(null, admin.Target("保存", "n" + token), admin.Field("UploadedFile3"), "edit.png", Browser.Png());
			Assert.EndsWith("edit.png", (string)Db.Scalar("SELECT PictUrl FROM Shop_Products WHERE ProdName = @p0", "n" + token));
		}

		/// <summary>
		/// The public product search: the total, ten links a page, newest first, paging, a search
		/// taken from the query string and a match on the description.
		/// </summary>
		[Fact]
		public void ShowProductSearchesAndPages()
		{
			string token = Db.Unique("p");
			int cate = NewCategory("c" + token), other = NewCategory("o" + token);
			// Twelve products sa to sl in one category: a total of 12, two pages, and 12 - 10 = 2
			// items on page 2.
			for (int i = 0; i < 12; i++)
			{
				new Product().Create(cate, "s" + (char)('a' + i) + token, "", "0");
			}
			new Product().Create(other, "other", "desc " + token, "0");
			Browser browser = new Browser();
			browser.Get("/ShowProduct.aspx");
			// BtnSearch is an image button, so its click is posted as BtnSearch.x and BtnSearch.y
			// coordinates.
			browser.Post(new Dictionary<string, string> { { "TbSearch", token }, { "DdlCategory", cate.ToString() }, { "BtnSearch.x", "1" }, { "BtnSearch.y", "1" } });
			Assert.Contains("<span id=\"lblTotalCount1\">12</span>", browser.Html);
			Assert.Contains("<span id=\"TotalPages\">2</span>", browser.Html);
			Assert.Equal(10, Regex.Matches(browser.Html, "ViewProduct.aspx\\?ProdID=\\d+\">s[a-l]" + token).Count);
			// sl, the newest, is on page 1.
			Assert.Contains("sl" + token, browser.Html);
			browser.Click("下一页");
			Assert.Contains("<span id=\"PageNumber1\">2</span>", browser.Html);
			// Page 2 holds the remaining two, sa and sb.
			Assert.Equal(2, Regex.Matches(browser.Html, "s[a-l]" + token).Count);
			Assert.Contains("sa" + token, browser.Html);
			browser.Click("首页");
			// Back on page 1 the label is PageNumber, while after the search post it was
			// PageNumber1; the checks hold each page to the ids it renders.
			Assert.Contains("<span id=\"PageNumber\">1</span>", browser.Html);
			Assert.Contains("sl" + token, browser.Html);

			// The search and category of a link, and the description searched too.
			browser.Get("/ShowProduct.aspx?prodCateID=" + other + "&searchVar=" + token);
			Assert.Contains("<option selected=\"selected\" value=\"" + other + "\">", browser.Html);
			Assert.Contains(">other</a>", browser.Html);
			Assert.Contains("<span id=\"lblTotalCount\">1</span>", browser.Html);
			SiteTests.LoginBoxWorks("/ShowProduct.aspx");
		}

		/// <summary>
		/// The detail page shows name, category, description, view count and picture, and each
		/// request adds one view.
		/// </summary>
		[Fact]
		public void ViewProductShowsTheProductAndCountsEachView()
		{
			string token = Db.Unique("p");
			int cate = NewCategory("c" + token);
			int id = new Product().Create(cate, "n" + token, "d" + token, "pic.png");
			Browser browser = new Browser();
			browser.Get("/ViewProduct.aspx?ProdID=" + id);
			Assert.Contains("<td>n" + token + "</td>", browser.Html);
			Assert.Contains("<td>c" + token + "</td>", browser.Html);
			Assert.Contains("d" + token + "</textarea>", browser.Html);
			// The first request already shows 1, so the view is counted before the page is
			// rendered.
			Assert.Contains("<td>1</td>", browser.Html);
			Assert.Contains("src=\"/ProdPic/pic.png\"", browser.Html);
			browser.Get("/ViewProduct.aspx?ProdID=" + id);
			Assert.Contains("<td>2</td>", browser.Html);
			// Two requests leave Click at 2 in the stored row.
			Assert.Equal(2, new Product(id).Click);
			// A product whose PictUrl is 0 renders no /ProdPic/0 image.
			Assert.DoesNotContain("/ProdPic/0", browser.Get("/ViewProduct.aspx?ProdID=" + new Product().Create(cate, "x", "", "0")));

			browser.Get("/ViewProduct.aspx");
			// Without ProdID the page redirects to the public list.
			Assert.EndsWith("/ShowProduct.aspx", browser.Url);
			SiteTests.LoginBoxWorks("/ViewProduct.aspx?ProdID=" + id);
		}

		/// <summary>
		/// The home page lists the eight newest products of all categories together.
		/// </summary>
		[Fact]
		public void HomePageHeadlinesTheNewestProductsOfEveryCategory()
		{
			string token = Db.Unique("p");
			int first = NewCategory("c" + token), second = NewCategory("d" + token);
			List<int> ids = new List<int>();
			for (int i = 0; i < 9; i++)
			{
				// Even i goes to first and odd i to second, so h0 to h8 alternate; the newest
				// eight, h1 to h8, span both categories and h0 is left out.
				ids.Add(new Product().Create(i % 2 == 0 ? first : second, "h" + i + token, "", "0"));
			}
			string html = new Browser().Get("/Index.aspx");
			Assert.Equal(8, Regex.Matches(html, "<a href='ViewProduct.aspx\\?ProdID=\\d+'>h[1-8]" + token + "</a>").Count);
			Assert.DoesNotContain("h0" + token, html);
			Assert.Contains("ViewProduct.aspx?ProdID=" + ids[8] + "'>h8" + token, html);
		}
	}
}
