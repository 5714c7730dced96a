/*
 * Shows topics matching a search key within one forum, paged in a grid with a single pager.
 * Page_Load reads SearchKey and ForumID (default 1) from the request every time, so paging and
 * delete postbacks rebind the same search. On first load it sets the header and new-topic links
 * and binds page one. btForumSearch_Click starts a new search by redirecting back here with the
 * chosen forum and key.
 */
namespace TorleTia.WebModules.Forums.Web
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using TorleTia.WebModules.Accounts.Business;
	using TorleTia.WebModules.Forums.Business;

	/// <summary>
	/// SearchResult 的摘要说明。
	/// </summary>
	public class SearchResult : TorleTia.CompanySite.Web.SitePage
	{
		protected System.Web.UI.WebControls.DataGrid TopicsGrid;

		protected TorleTia.WebModules.Forums.Web.Controls.User.Header Header;
		protected System.Web.UI.WebControls.Label PageNumber;
		protected System.Web.UI.WebControls.Label TotalPages;
		protected System.Web.UI.WebControls.LinkButton FirstPage;
		protected System.Web.UI.WebControls.LinkButton PreviousPage;
		protected System.Web.UI.WebControls.LinkButton NextPage;
		protected System.Web.UI.WebControls.LinkButton LastPage;
		protected System.Web.UI.WebControls.HyperLink NewTopic1;
		protected System.Web.UI.WebControls.HyperLink NewTopic2;
		int forumID;
		string searchText;
		protected System.Web.UI.WebControls.HyperLink LinkToCategories;
		protected System.Web.UI.WebControls.Label ForumName;
		protected System.Web.UI.WebControls.TextBox SearchKey;
		protected System.Web.UI.WebControls.Image ImageState;
		protected System.Web.UI.WebControls.DropDownList DdlCategory;
		protected System.Web.UI.WebControls.ImageButton btForumSearch;
		protected System.Web.UI.WebControls.Button btnSearch;
		bool canModerateForums;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{

			// This is evaluated on every request. The cast relies on SitePage_Load having replaced
			// the principal earlier in the Load event.
			canModerateForums = (Context.User.Identity.IsAuthenticated && ((SitePrincipal)Context.User).HasPermission(SiteRoles.ForumManager));

			// The value is null when SearchKey is absent, and ASP.NET has already URL-decoded it.
			searchText = Request.QueryString["SearchKey"];
			if(Request.Params["ForumID"] !=null)
			{
				// Params also looks in form, cookie and server variables, unlike the QueryString
				// lookup used for the search key.
				forumID = int.Parse(Request.Params["ForumID"]);
			}
			else
			{
				forumID = 1;
			}

			if(!Page.IsPostBack)
			{
				Header.ForumID = forumID;
				NewTopic1.NavigateUrl += forumID.ToString();
				NewTopic2.NavigateUrl = NewTopic1.NavigateUrl;
				BindGrid();
				TopicsGrid.Columns[0].Visible = canModerateForums;
				TopicsGrid.Columns[1].Visible = canModerateForums;
			}
		}


		public bool CanModerateForums
		{
			get{return this.canModerateForums;}
		}

		protected void BindGrid()
		{
			//定义获取信息条数
			int Size = 20;
			//定义数据库返回信息总数
			int totalRecords = 0;
			//当前页
			int CurrPage = (PageNumber.Text == "0") ? 1 : int.Parse(PageNumber.Text);
			TorleTia.WebModules.Forums.Business.Forum f = new TorleTia.WebModules.Forums.Business.Forum();
			
			// The search uses the forumID and searchText fields that Page_Load filled on this
			// request. Size only feeds the page count below, and a PageNumber of "0" counts as
			// page 1.
			DataSet theResults = f.SearchTopics(forumID, searchText, CurrPage, out totalRecords);
			TopicsGrid.DataSource = theResults.Tables[0].DefaultView;
			TopicsGrid.DataBind();

			// Example: 21 matches gives 21/20 = 1.05, rounded up to 2 pages. With no matches the
			// count is 0, raised to 1 so every pager button disables.
			int totalPages = (int)Math.Ceiling((double) totalRecords / (double) Size);
			if(totalPages == 0)
			{
				totalPages = 1;
			}

			TotalPages.Text = totalPages.ToString();
			//判断是否增加前后按钮
			FirstPage.Enabled = !(CurrPage == 1);
			PreviousPage.Enabled = !(CurrPage == 1);
			NextPage.Enabled = !(CurrPage == totalPages);
			LastPage.Enabled = !(CurrPage == totalPages);
		}



		public string ProcessTags(object rawText)
		{
			// The bound value is converted to text before the helper sees it, and a null value
			// throws here.
			return TorleTia.WebModules.Forums.Business.Helper.ProcessSpecialTags(rawText.ToString());
		}


		/// <summary>
		/// Precedence is the same as in the forum listing: pinned, then 10 or more replies, then
		/// best, then open.
		/// </summary>
		public string StateImg(bool isTop, bool isBest, int Replies)
		{
			if(isTop)
			{
				return "<img src=/Images/toptopic.gif  border=0>";
			}
			else if(Replies >= 10)
			{
				return "<img src=/Images/hotopic.gif  border=0>";
			}
			else if(isBest)
			{
				return "<img src=/Images/bestopic.gif  border=0>";
			}
			else 
			{
				return "<img src=/Images/opentopic.gif  border=0>";
			}
		}

		public string GetAuthorText(object memberName, object eMail, object showEmail)
		{
			// Name and address are HTML-encoded, and the mail link is built only when showEmail
			// converts to true.
			if(Convert.ToBoolean(showEmail))
				return string.Format("<a href=\"mailto:{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(eMail.ToString()), HttpUtility.HtmlEncode(memberName.ToString()));
			else
				return HttpUtility.HtmlEncode(memberName.ToString());
		}

		

		protected void TopicsGrid_Delete(object sender, DataGridCommandEventArgs e)
		{
			// With endResponse true a non-moderator is stopped before Delete. After a deletion the
			// grid rebinds to the same search and page.
			if(!canModerateForums)
				Response.Redirect("../Users/Login.aspx?ShowError=2", true);

			Business.Topic t = new Business.Topic((int)TopicsGrid.DataKeys[e.Item.ItemIndex]);
			t.Delete();
			this.BindGrid();
		}

		protected void TopicsGrid_PageChanged(object sender, CommandEventArgs e)
		{
			// Paging is skipped when the label is blank, because int.Parse below would throw on
			// it.
			if(PageNumber.Text.Trim().Length == 0) 
				return; 
			switch(e.CommandName)
			{
				case "FirstPage":
					PageNumber.Text = "1";
					break;

				case "PreviousPage":
					PageNumber.Text = (int.Parse(PageNumber.Text) - 1).ToString();
					break;

				case "NextPage":
					PageNumber.Text = (int.Parse(PageNumber.Text) + 1).ToString();
					break;

				case "LastPage":
					// The last page comes from the count that BindGrid last wrote into TotalPages.
					PageNumber.Text = TotalPages.Text;
					break;
			}
			BindGrid();

		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btForumSearch.Click += new System.Web.UI.ImageClickEventHandler(this.btForumSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btForumSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The forum comes from the category list's selected value. The key is URL-encoded but
			// not trimmed, unlike the forum page's search.
			Response.Redirect("SearchResult.aspx?ForumID=" + DdlCategory.SelectedValue + "&SearchKey=" + HttpUtility.UrlEncode(this.SearchKey.Text));
		}

	}
}
