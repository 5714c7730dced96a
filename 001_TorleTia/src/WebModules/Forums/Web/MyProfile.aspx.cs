/*
 * Lets a signed-in user create or edit their forum member profile. Page_Load redirects anonymous
 * users and loads the member record for the current user on every request. On first load only, it
 * fills the form from that record, or from the account name when the record's ID is -1.
 * Submit_Click then updates the loaded record or creates a new one, and returns to the forum list.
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
	/// MyProfile 的摘要说明。
	/// </summary>
	public class MyProfile : TorleTia.CompanySite.Web.SitePage
	{
		protected System.Web.UI.WebControls.TableRow ErrorMessageRow;
		protected TorleTia.WebModules.Forums.Web.Controls.User.Header Header;
		private TorleTia.WebModules.Accounts.Business.SiteIdentity currUser;
		protected System.Web.UI.WebControls.Label lbUserName;
		protected System.Web.UI.WebControls.TextBox MemberName;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.CheckBox ShowEmail;
		protected System.Web.UI.WebControls.TextBox tbSignature;
		protected System.Web.UI.WebControls.Button Submit;
		protected System.Web.UI.WebControls.Label ProfileTitle;
		protected System.Web.UI.WebControls.TextBox tbPhone;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		private TorleTia.WebModules.Forums.Business.Member currMember;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// With endResponse true the request ends here, so the identity cast below runs only
			// for signed-in users.
			if(!Context.User.Identity.IsAuthenticated)
				Response.Redirect("/Users/Login.aspx", true);

			currUser = (SiteIdentity)Context.User.Identity;
			currMember = new TorleTia.WebModules.Forums.Business.Member();
			// The member is loaded on every request so that Submit_Click, which runs after Load on
			// a postback, works on the current record.
			currMember.LoadFromUser(currUser.UserID);
			if(!IsPostBack)
			{
				// When the browser sent no referrer, the first forum's listing is stored instead.
				this.ViewState["ReferrerUrl"] = (Request.UrlReferrer == null) ? "Forum.aspx?ForumID=1" : Request.UrlReferrer.ToString();
				if(currMember.ID != -1)
				{
					//for update
					ProfileTitle.Text = "修改会员资料";
					MemberName.Text = currMember.MemberName;
					lbUserName.Text = currUser.UserName;
					ShowEmail.Checked = currMember.ShowEmail;
					tbSignature.Text = currMember.Signature;
					tbPhone.Text = currMember.Phone;
				}
				else
				{
					MemberName.Text = currUser.UserName;
					lbUserName.Text = currUser.UserName;
					// Example: a 19-character account name is cut to its first 15 characters as
					// the suggested member name.
					if(MemberName.Text.Length > 15)
					{
						MemberName.Text = MemberName.Text.Substring(0, 15);
					}
					ProfileTitle.Text = "会员资料";
				}
				
			}
		}

		protected void Submit_Click(object sender, System.EventArgs e)
		{
			// A member ID of -1 means no record was loaded, so the else branch creates one instead
			// of updating.
			if(currMember.ID != -1)
			{
				currMember.ShowEmail = ShowEmail.Checked;
				currMember.MemberName = MemberName.Text;
				currMember.Signature = tbSignature.Text.Trim();
				currMember.Phone = tbPhone.Text;
                currMember.Update();
			}
			else
			{
				// 如果不存在则新增
				TorleTia.WebModules.Forums.Business.Member member = new TorleTia.WebModules.Forums.Business.Member();
				// A -1 result shows the error row and returns before the redirect, so the user
				// stays on the form.
				if(member.Create(currUser.UserID, MemberName.Text, ShowEmail.Checked, tbPhone.Text, tbSignature.Text.Trim()) == -1)
				{
					ErrorMessageRow.Visible = true;
					return;
				}
			}

			Response.Redirect("Forum.aspx");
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
