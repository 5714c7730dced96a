/*
 * Handles the new-user registration form. Submit_Click copies the user name, password and e-mail
 * address into a new User and calls Create. A result of -100 is reported as an existing name or
 * e-mail. Any other result counts as success: the user is signed in with a persistent
 * forms-authentication cookie and redirected to RegistOK.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using TorleTia.CompanySite.Web;
using TorleTia.WebModules.Accounts.Business;

namespace TorleTia.WebModules.Accounts.Web 
{
/// <summary>
///		“新用户注册”处理程序。
/// </summary>
public class Register : SitePage 
{		
	protected System.Web.UI.WebControls.TextBox UserName;
	protected System.Web.UI.WebControls.RequiredFieldValidator FirstRequired;
	protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;
	protected System.Web.UI.WebControls.TextBox Password;
	protected System.Web.UI.WebControls.RequiredFieldValidator PasswordRequired;		
	protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator2;
	protected System.Web.UI.WebControls.TextBox NewPasswordConfirm;
	protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
	protected System.Web.UI.WebControls.CompareValidator AddPasswordsAValidator;
	protected System.Web.UI.WebControls.TextBox EmailAddress;
	protected System.Web.UI.WebControls.RequiredFieldValidator EmailRequired;
	protected System.Web.UI.WebControls.RegularExpressionValidator EmailAddressRegExp;
	protected System.Web.UI.WebControls.Button Submit;
	protected System.Web.UI.WebControls.Label CreateError;
	protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
	protected System.Web.UI.WebControls.TextBox Password1;
		
	private void Page_Load(object sender, System.EventArgs e)
	{
		// 在此处放置初始化页的用户代码
	}

	#region Web Form Designer generated code
	protected override void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		base.OnInit(e);
	}
		
	/// <summary>
	///		设计器支持所需的方法 - 不要使用代码编辑器修改
	///		此方法的内容。
	/// </summary>
	private void InitializeComponent()
	{    
            this.Submit.Click += new System.EventHandler(this.Submit_Click);
            this.Load += new System.EventHandler(this.Page_Load);

    }
	#endregion
		
		
	/// <summary>
	/// This method checks nothing beyond the Create result; the page declares required, format and
	/// compare validators for the inputs.
	/// </summary>
	private void Submit_Click(object sender, System.EventArgs e)
	{
		User u = new User();
		u.Password = Password.Text;
		u.EmailAddress = EmailAddress.Text;
		u.UserName = UserName.Text;
			
		if(u.Create()==-100)
		{					
			// The leading <br> is rendered as markup, since a Label outputs its Text without
			// encoding.
			CreateError.Text = "<br>该用户名或邮箱已经存在";
			CreateError.Visible = true;
			return ;				
		}
		else 
		{
			// The cookie carries the typed user name, so the new account is signed in without a
			// separate login.
			System.Web.Security.FormsAuthentication.SetAuthCookie(UserName.Text,true);
			Response.Redirect ("RegistOK.aspx");
		}
	}
}
}
