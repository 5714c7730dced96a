/*
 * Breadcrumb header shared by forum pages. On load it picks the profile link caption by whether
 * the signed-in user has a forum member record. The ForumID and TopicID setters fill the forum and
 * topic hyperlinks. The pages shown set these properties only on first load, so on postback the
 * link texts and URLs come back from view state.
 */
namespace TorleTia.WebModules.Forums.Web.Controls.User
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.Accounts.Business;
	using TorleTia.WebModules.Forums.Business;

	/// <summary>
	///		Header 的摘要说明。
	/// </summary>
	public abstract class Header : System.Web.UI.UserControl
	{
		private int forumID;
		protected System.Web.UI.WebControls.Label LinkToProfileText;
		protected System.Web.UI.WebControls.HyperLink LinkToCategories;
		protected System.Web.UI.WebControls.HyperLink LinkToForum;
		protected System.Web.UI.WebControls.HyperLink LinkToTopic;
		int topicID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Context.User.Identity.IsAuthenticated)
			{
				// Casting to SiteIdentity assumes the authenticated identity has that type. A
				// member ID of -1 is treated as no member record and selects the first caption.
				SiteIdentity user = (SiteIdentity)Context.User.Identity;
				Member member = new Member();
				member.LoadFromUser(user.UserID);
				LinkToProfileText.Text = member.ID == -1 ? "填写资料" : "会员资料";
			}
			else
			{
				LinkToProfileText.Text = "填写资料";
			}
		}

		public int ForumID
		{
			get
			{
				return this.forumID;
			}
			set
			{
				// Setting a forum resets topicID to -1 but leaves LinkToTopic's text and URL as
				// they were. The forum link URL is fixed to ForumID=1 and does not use value.
				this.forumID = value;
				this.topicID = -1;
				this.LinkToForum.Text = "客户留言";
                this.LinkToForum.NavigateUrl = "~/Forums/Forum.aspx?ForumID=1";
			}
		}

		public int TopicID
		{
			get
			{
				return this.topicID;
			}
			set
			{
				this.topicID = value;
				this.LinkToTopic.Text = "留言内容";
				// Example: TopicID = 42 gives ~/Forums/Topic.aspx?TopicID=42, and the HyperLink
				// resolves the ~ against the application root.
				this.LinkToTopic.NavigateUrl = "~/Forums/Topic.aspx?TopicID=" + this.topicID.ToString();
			}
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
