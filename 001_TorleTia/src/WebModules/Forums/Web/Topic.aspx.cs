/*
 * Shows one forum topic with its replies and lets moderators delete the topic or single replies.
 * Page_Load reads TopicID and the moderation flag on every request, and on first load fills the
 * titles and link targets before calling BindGrid. BindGrid counts a view, copies topic details
 * into fields read through the properties at the end, and binds the tables and reply list. The
 * delete handlers run after Page_Load and rely on what it set.
 */
namespace TorleTia.WebModules.Forums.Web
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.Forums.Business;

	using TorleTia.CompanySite.Web;
	using TorleTia.WebModules.Accounts.Business;

	public class Topic : SitePage
	{
		protected System.Web.UI.WebControls.Literal lPostTitle,ldPostTitle,lkPostTitle;
		protected System.Web.UI.WebControls.LinkButton DeleteReply;
		protected System.Web.UI.HtmlControls.HtmlTable TopicTable,TitleTable;
		protected System.Web.UI.WebControls.DataList DataListReply;

		private string topicAuthor, topicSubject;
		private string topicDate, topicSignature;
		private int topicID;
		protected System.Web.UI.WebControls.HyperLink NewReply1;
		protected System.Web.UI.WebControls.HyperLink NewReply2;
		protected System.Web.UI.WebControls.HyperLink NewTopic1;
		protected System.Web.UI.WebControls.HyperLink NewTopic2;
		protected System.Web.UI.WebControls.Image TopicAuthorAvatar;
		protected System.Web.UI.WebControls.Label TopicTime;
		protected System.Web.UI.WebControls.Label TopicAuthorSignature;
		protected System.Web.UI.WebControls.Label GridItemStyle;
		protected System.Web.UI.WebControls.Label GridAlternatingItemStyle;
		protected System.Web.UI.WebControls.LinkButton FirstPage;
		protected System.Web.UI.WebControls.LinkButton PreviousPage;
		protected System.Web.UI.WebControls.Label PageNumber;
		protected System.Web.UI.WebControls.Label TotalPages;
		protected System.Web.UI.WebControls.LinkButton NextPage;
		protected System.Web.UI.WebControls.LinkButton LastPage;
		protected System.Web.UI.WebControls.Label TopicMessage;
		protected System.Web.UI.WebControls.HyperLink EditTopic;
		protected System.Web.UI.WebControls.LinkButton DeleteTopic;
		protected TorleTia.WebModules.Forums.Web.Controls.User.Header Header;
		private bool canModerateForums;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The cast to SitePrincipal only runs for authenticated users, since && stops at
			// false, so anonymous visitors never reach HasPermission.
			canModerateForums = Context.User.Identity.IsAuthenticated && ((SitePrincipal)Context.User).HasPermission(400);

            // A missing TopicID sends the browser back to Forum.aspx and Redirect ends the request
            // there; a value that is not a whole number makes Int32.Parse throw instead.
            if(Request.QueryString ["TopicID"]!=null)
                topicID=Int32.Parse(Request.Params["TopicID"]);
            else
			    Response.Redirect("Forum.aspx");

			EditTopic.NavigateUrl = "PostMessage.aspx?Action=EditTopic&TopicID="+topicID.ToString();
			EditTopic.Visible = canModerateForums;
			DeleteTopic.Visible = canModerateForums;
			if(!Page.IsPostBack)
			{	
				Business.Topic t=new Business.Topic(topicID);
				lPostTitle.Text=t.Subject;
				ldPostTitle.Text=lPostTitle.Text;
				lkPostTitle.Text=lPostTitle.Text;
				Header.TopicID=topicID;
				Header.ForumID=0;

				// These append to whatever URL the links already hold, and NavigateUrl is kept in
				// view state, which is why this runs only on first load and not again on
				// postbacks.
				NewTopic1.NavigateUrl+=t.Forum.ID.ToString();
				NewTopic2.NavigateUrl=this.NewTopic1.NavigateUrl;
				NewReply1.NavigateUrl+=topicID.ToString();
				NewReply2.NavigateUrl=this.NewReply1.NavigateUrl;

				BindGrid();
			}
		}	
		
		protected void BindGrid()
		{
			Business.Topic topic=new Business.Topic(topicID);
				HttpRequest request = HttpContext.Current.Request;
				
				// The per-topic cookie allows one count per browser until it expires; a browser
				// that keeps no cookies adds one on every bind, including the rebind after a reply
				// is deleted.
				if (request.Cookies["Topic" + topicID.ToString()] == null)
				{
					//Increament display counter
					topic.AddClickDown();
					
					HttpCookie cookie = new HttpCookie("Topic" + topicID.ToString());
					cookie.Value = topicID.ToString();
					// Expiry counts from midnight today, so a first visit late in the evening gets
					// just over 29 days.
					cookie.Expires = DateTime.Today.AddDays(30);           
					HttpContext.Current.Response.Cookies.Add(cookie);
				
				
				}
			
			Member m=topic.Member;
			topicAuthor=HttpUtility.HtmlEncode(topic.Member.MemberName);
			topicSubject=Helper.ProcessSpecialTags(topic.Subject);
			topicSignature=topic.Member.Signature;
			
			topicDate=String.Format("{0:yyyy/MM/dd H:mm:ss}",topic.AddedDate);
			TopicMessage.Text=ProcessLink(topic.Message);
			
			TitleTable.DataBind();
			TopicTable.DataBind();

			DataSet dsReply=topic.GetReplies();
			DataListReply.DataSource=dsReply.Tables[0].DefaultView;
			DataListReply.DataBind();
		}
		public string GetAuthorText(object memberName, object eMail, object showEmail)
		{
			if(Convert.ToBoolean(showEmail))
				return string.Format("<a href=\"mailto:{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(eMail.ToString()), HttpUtility.HtmlEncode(memberName.ToString()));
			else
				return HttpUtility.HtmlEncode(memberName.ToString());
		}
		public string ProcessTags(object rawText)
		{
			return Helper.ProcessSpecialTags(rawText.ToString());
		}
		protected override void OnInit(EventArgs e)
		{
			
			base.OnInit(e);
			InitializeComponent();
		}		
		private void InitializeComponent()
		{    
			DeleteTopic.Click+=new EventHandler(DeleteTopic_Click);
			this.DataListReply.DeleteCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.DataListReply_DeleteCommand);
		
			this.Load += new EventHandler(Page_Load);
		}
		private void DeleteTopic_Click(object sender, System.EventArgs e)
		{
			if(!canModerateForums) Response.Redirect("../Users/Login.aspx?ShowError=2", true);

			int topicID = int.Parse(Request.QueryString["TopicID"]);
			Business.Topic t=new TorleTia.WebModules.Forums.Business.Topic(topicID);
			// The forum ID is read before Delete so the redirect can still reach the parent forum
			// once the topic is gone.
			int forumID=t.ForumID;
			t.Delete();
			
			Response.Redirect("Forum.aspx?ForumID="+forumID);
		}
		
		private void DataListReply_DeleteCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(!canModerateForums) Response.Redirect("../Users/Login.aspx?ShowError=2", true);

			// DataKeys holds one key per row in item order, so the clicked item's index gives the
			// reply's ID; BindGrid then reloads the list without it.
			Reply r=new Reply((int)DataListReply.DataKeys[e.Item.ItemIndex]);
			r.Delete();
			BindGrid();
		}
		/// <summary>
		/// ProcessLink 将输入内容转化为web格式
		/// </summary>
		/// <param name="Content"></param>
		/// <returns></returns>
		public string ProcessLink( object Content )
		{
			string a=Content.ToString();

			// 替换 HTML 标记
			a=a.Replace("<","&lt;");
			a=a.Replace(">","&gt;");
			System.Text.RegularExpressions.Regex r 
				= new System.Text.RegularExpressions.Regex("((((http|ftp|https|ftps|sftp)://))+(([a-zA-Z0-9\\._-]+\\.[a-zA-Z]{2,6})|([0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}))(/[a-zA-Z0-9\\&%_\\./-~-]*)?)",System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled );

			a= r.Replace(a,"<a class=forum href=\"$1\" target=\"_blank\">$1</a>");
			// Only pairs of spaces are replaced, so three spaces become two &nbsp; and one
			// ordinary space.
			a=a.Replace("  ","&nbsp;&nbsp;");
			// A "\r\n" ending has its "\r" replaced next and its "\n" left behind, giving
			// "<br/>\n"; a bare "\n" stays as plain whitespace.
			a=a.Replace("\n\r","<br/>");
			a=a.Replace("\r","<br/>");
			a=a.Replace("\t","　　");
			return a;
		}
		public bool CanModerateForums
		{
			get
			{
				return canModerateForums;
			}
		}
		/// <summary>
		/// These return fields that only BindGrid fills, so they are null on a postback that does
		/// not call it.
		/// </summary>
		public string TopicAuthor
		{
			get 
			{
				return topicAuthor;
			}
		}

		public string TopicSubject
		{
			get
			{
				return topicSubject;
			}
		}
		public string TopicSignature
		{
			get
			{
				return topicSignature;
			}
		}
		public string TopicDate
		{
			get
			{
				return topicDate;
			}
		}
	}
}
