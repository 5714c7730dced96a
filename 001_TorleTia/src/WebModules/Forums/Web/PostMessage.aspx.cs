/*
 * Form for writing or editing a forum topic or reply, chosen by the Action query value. Page_Load
 * requires a signed-in user with a member record and allows edit actions only to forum managers.
 * It reads ForumID, TopicID and ReplyID, using -1 for any that are absent. On first load it stores
 * the referring URL and fills the header and form for the action. SubmitMessage_Click rebuilds the
 * business objects from the same ids and saves with HTML tags stripped, and both buttons return to
 * the stored URL.
 */
namespace TorleTia.WebModules.Forums.Web
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using TorleTia.WebModules.Accounts.Business;
	using TorleTia.WebModules.Forums.Business;
	using TorleTia.CompanySite.Web;

	/// <summary>
	/// PostMessage 的摘要说明。
	/// </summary>
	public class PostMessage : TorleTia.CompanySite.Web.SitePage
	{
		protected TorleTia.WebModules.Forums.Web.Controls.User.Header Header;
		int forumID;
		int topicID;
		int replyID;
		bool canModerateForums;
		protected System.Web.UI.WebControls.TextBox Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.TextBox Message;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator3;
		protected System.Web.UI.WebControls.LinkButton SubmitMessage;
		protected System.Web.UI.WebControls.LinkButton CancelMessage;
		protected System.Web.UI.WebControls.Label lbHeader;
		protected System.Web.UI.WebControls.Label lbWelcome;
		private SiteIdentity currUser;
		private TorleTia.WebModules.Forums.Business.Member currMember;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Context.User.Identity.IsAuthenticated)
				Response.Redirect("../Users/Login.aspx", true);

			currUser = (SiteIdentity)Context.User.Identity;
			currMember = new TorleTia.WebModules.Forums.Business.Member();
			currMember.LoadFromUser(currUser.UserID);
			lbWelcome.Text = "登录: " + currUser.Name;
			// A user without a member record is sent to MyProfile to create one before posting.
			if(currMember.ID == -1)
				Response.Redirect("MyProfile.aspx", true);

			SitePrincipal user = (SitePrincipal)Context.User;
			this.canModerateForums = user.HasPermission(SiteRoles.ForumManager);

			// Lower-casing makes the check case-insensitive, and StartsWith covers both edittopic
			// and editreply.
			if((Request.QueryString["Action"].ToString().ToLower().StartsWith("edit")) && !this.canModerateForums)
				Response.Redirect("../Users/Login.aspx?ShowError=2", true);

			if(Request.QueryString["ForumID"] == null)			
			{
				forumID = -1;
			}
			else
			{
				// int.Parse throws on a non-numeric id, and SitePage's error handler then
				// redirects.
				forumID = int.Parse(Request.QueryString["ForumID"]);
			}

			if(Request.QueryString["TopicID"] == null)			
			{
				topicID = -1;
			}
			else
			{
				topicID = int.Parse(Request.QueryString["TopicID"]);
			}
			
			if(Request.QueryString["ReplyID"] == null)			
			{
				replyID = -1;
			}
			else
			{
				replyID = int.Parse(Request.QueryString["ReplyID"]);
			}

			if(!Page.IsPostBack)
			{
				// The topic link starts at id 2. The edittopic, newreply and editreply cases
				// overwrite it with the real topic, while newtopic and default keep it and also
				// set the forum link.
				Header.TopicID = 2;
				// The URL goes into view state so the submit and cancel postbacks, whose own
				// referrer is this page, can still return to where the user came from.
				this.ViewState["ReferrerUrl"] = (Request.UrlReferrer == null) ? "Forum.aspx?ForumID=1" : Request.UrlReferrer.ToString();
				// Any missing id was stored as -1 and is passed on as that, and each case reads
				// only the objects its action needs.
				TorleTia.WebModules.Forums.Business.Forum f = new TorleTia.WebModules.Forums.Business.Forum(forumID);
				Business.Topic t = new Business.Topic(topicID);
				Reply r = new Reply(replyID);
				
				switch(Request.QueryString["Action"].ToString().ToLower())
				{
					case "newtopic":
						lbHeader.Text = "Post New Topic";
						Header.ForumID=forumID;
						break;
					case "edittopic":
						lbHeader.Text = "Edit Topic";
						Subject.Text = t.Subject;
						Message.Text = t.Message;
						Header.TopicID=topicID;
						break;
					case "newreply":
						lbHeader.Text = "Post New Reply";
						Subject.Text = "Re:" + t.Subject;
						Subject.ReadOnly = true;
						Header.TopicID=topicID;
						break;
					case "editreply":
						Message.Text = r.Message;
						Subject.Text = "Re:" + t.Subject;
						Subject.ReadOnly = true;
						lbHeader.Text = "Edit Reply";
						// For a reply edit, the header's topic comes from the reply itself rather
						// than from the TopicID query value.
						Header.TopicID=r.Topic.ID;
						break;
					default:
						lbHeader.Text = "Post New Topic";
						Header.ForumID=forumID;
						break;
				}
			}
		}

		public bool CanModerateForums
		{
			get{return this.canModerateForums;}
		}

		protected void SubmitMessage_Click(object sender, System.EventArgs e)
		{
			// Page_Load has already run on this postback, so the id fields and currMember hold
			// this request's values.
			TorleTia.WebModules.Forums.Business.Forum f = new TorleTia.WebModules.Forums.Business.Forum(forumID);
			Business.Topic t = new Business.Topic(topicID);
			Reply r = new Reply(replyID);
			
			switch(Request.QueryString["Action"].ToString().ToLower())
			{
				case "newtopic":
					// The subject is trimmed at both ends but the message only at the end, which
					// keeps its leading indentation.
					int newTopic = f.AddTopic(TrimHtmlTextControl(Subject.Text.Trim()), TrimHtmlTextControl(Message.Text.TrimEnd()), currMember.ID, false).ID;
					break;
				case "edittopic":
					t.Subject = TrimHtmlTextControl(Subject.Text.Trim());
					t.Message = TrimHtmlTextControl(Message.Text.TrimEnd());
					t.Update(false, false);
					break;
				case "newreply":
					t.AddReply(TrimHtmlTextControl(Subject.Text.TrimEnd()), TrimHtmlTextControl(Message.Text.TrimEnd()), currMember.ID);
					// The return lands on the last page, where the new reply sits. The suffix is
					// added only once, checked case-insensitively. Example: Topic.aspx?TopicID=7
					// becomes Topic.aspx?TopicID=7&Display=LastPage.
					if(!this.ViewState["ReferrerUrl"].ToString().ToLower().EndsWith("&display=lastpage"))
						this.ViewState["ReferrerUrl"] += "&Display=LastPage";
					break;
				case "editreply":
					r.Message = TrimHtmlTextControl(Message.Text.TrimEnd());
					r.Update();
					break;
			}
			// An Action value matching no case saves nothing and simply returns.
			Response.Redirect(this.ViewState["ReferrerUrl"].ToString());
		}
		

		protected void CancelMessage_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(this.ViewState["ReferrerUrl"].ToString());
		}

		private static string TrimHtmlTextControl(string HtmlText)
		{
			// Removes each run from a < to the nearest following >, across newlines. Example:
			// "a<b>bold</b>c" gives "aboldc". A < with no later > is left in place.
			return System.Text.RegularExpressions.Regex.Replace(HtmlText, "<(.|\n)+?>", "");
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
