/*
 * Code-behind for the login page. On the first request Page_Load records where to return after
 * login: the referring page if it is on the same host, or /Index.aspx otherwise. It keeps that
 * address in view state so postbacks retain it. Every request also picks a prompt from the
 * ShowError query value. Submit_Click runs after Page_Load on a postback. It validates the
 * credentials through SitePrincipal.ValidateLogin, sets a persistent forms-authentication cookie
 * on success and redirects to the stored address.
 */
namespace TorleTia.WebModules.Accounts.Web {
    using System;
    using System.Web;
    using System.Web.Mail;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    
    using TorleTia.WebModules.Accounts.Business;
    
    /// <summary>
    ///	用户登录页面
    /// </summary>
    public class Login : TorleTia.CompanySite.Web.SitePage {
        
        protected System.Web.UI.WebControls.TextBox UserName;
        protected System.Web.UI.WebControls.RequiredFieldValidator UserNameRequired;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;
        protected System.Web.UI.WebControls.TextBox Password;
        protected System.Web.UI.WebControls.RequiredFieldValidator PasswordRequired;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.WebControls.Button Submit;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator2;
        
        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置初始化页的用户代码
            if (!IsPostBack) {
                // Only a page of this site is returned to after the login.
                if (Request.UrlReferrer != null && Request.UrlReferrer.Host == Request.Url.Host) {
                    // A referrer from another host is ignored, so the redirect after login only
                    // returns to a page on this host; a same-host referrer such as a product page
                    // is kept together with its query string.
                    ViewState["ReferrerUrl"] = Request.UrlReferrer.ToString ();
                }
                else {
                    ViewState["ReferrerUrl"] = "/Index.aspx";
                }
            }
            
            // A missing or unrecognised ShowError value falls to the default prompt. This also
            // runs on postbacks, so the prompt is reset before Submit_Click can replace it with a
            // failure message.
            switch (Request.QueryString["ShowError"])
            {
            case "1":
                lbMessage.Text ="你已经是注册过了的会员，请登录。";
                return ;
                
            case "2":
                lbMessage.Text ="你无足够的权限进入该页，请登录。";
                return ;
            case "3":
                lbMessage.Text ="登录失败，请先注册或重新登录。";
                return ;
            default:
                lbMessage.Text = "你目前进行的操作，需要“登录”后才能继续……";
                return ;
            }
        }
        
        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            base.OnInit (e);
            InitializeComponent ();
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Submit.Click += new System.EventHandler(this.Submit_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        
        
        private void Register_Click (object sender, System.Web.UI.ImageClickEventArgs e) {
            Response.Redirect ("Register.aspx");
        }
        
        private void Submit_Click (object sender, System.EventArgs e) {
            SitePrincipal u = SitePrincipal.ValidateLogin (UserName.Text,Password.Text);
            if (u == null) {
                // The typed name is HTML-encoded because it is echoed into the label.
                lbMessage.Text = HttpUtility.HtmlEncode (UserName.Text) + @"登录失败";
                return ;
            }
            Context.User = u;
            System.Web.Security.FormsAuthentication.SetAuthCookie(UserName.Text,true);
            // ReferrerUrl was set on the first, non-postback load and is carried in view state to
            // this postback.
            Response.Redirect (ViewState["ReferrerUrl"].ToString ());
        }
    }
}
