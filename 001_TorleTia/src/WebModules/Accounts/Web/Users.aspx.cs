/*
 * Admin page that lists user accounts in a paged, sortable, editable DataGrid. Page_Load turns
 * away anyone who is not authenticated or lacks permission 100, then binds the grid only on the
 * first request. Every later action (search, page change, sort, edit, cancel, update) adjusts the
 * grid's page, edit row or sort expression and calls BindGrid to refetch and rebind. BindGrid
 * searches by e-mail when the search text contains @ and by user name otherwise, and applies any
 * stored sort expression.
 */
namespace TorleTia.WebModules.Accounts.Web {
    using System;
    using System.Data;
    using System.Security.Cryptography;
    using System.Web;
    using System.Web.Mail;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    using TorleTia.WebModules.Accounts.Business;
    
    /// <summary>
    ///		"查看所有的用户"的摘要说明。
    /// </summary>
    public class Users : TorleTia.CompanySite.Web.SitePage {
        protected System.Web.UI.WebControls.DataGrid UserGrid;
        protected System.Web.UI.WebControls.Table TableUsers;
        protected System.Web.UI.WebControls.TextBox EditUserName;
        protected System.Web.UI.WebControls.TextBox EditPassword;
        protected System.Web.UI.WebControls.TextBox TbUsers;
        protected System.Web.UI.WebControls.Button BtnSearch;
        
        /// <summary>
        /// The || short-circuits, so the cast to SitePrincipal is only reached for an authenticated
        /// user.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置初始化页的用户代码
            if (!this.Context.User.Identity.IsAuthenticated ||
                !((SitePrincipal)this.Context.User).HasPermission (100)) {
                Response.Redirect ("../../error.htm");
                Response.End ();
            }
            
            // Postbacks skip binding here because the grid restores itself from view state, and
            // the event handlers rebind after changing its state.
            if (!Page.IsPostBack) {
                BindGrid ();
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.BtnSearch.Click += new System.EventHandler(this.BtnSearch_Click);

        }
        #endregion
        
        
        protected void BindGrid () {
            DataView myDataView;
            String search = this.TbUsers.Text.Trim ();
            // E.g. "alice" goes to GetUsers and "alice@host" to GetEmail; an empty box contains no
            // @, so GetUsers receives an empty string.
            if (search.IndexOf ("@") == -1) {
                myDataView = new User().GetUsers (search).Tables[0].DefaultView;
            }
            else {
                myDataView = new User().GetEmail (search).Tables[0].DefaultView;
            }
            if (UserGrid.Attributes["SortExpression"] != "")
                myDataView.Sort = UserGrid.Attributes["SortExpression"];
            UserGrid.DataSource = myDataView;
            UserGrid.DataBind ();
        }
        
        private void BtnSearch_Click (object sender, System.EventArgs e) {
            // A new search restarts at the first page, so a page index left from an earlier,
            // longer result can't point past the new one.
            UserGrid.CurrentPageIndex = 0;
            BindGrid ();
        }
        
        protected void UserGrid_PageChanged (object sender, DataGridPageChangedEventArgs e) {
            UserGrid.CurrentPageIndex = e.NewPageIndex;
            BindGrid ();
        }
        
        protected void UserGrid_Sort (object sender, DataGridSortCommandEventArgs e) {
            // Sorting cancels any open edit, since the edited row index would refer to a different
            // record after reordering.
            UserGrid.EditItemIndex = -1;
            UserGrid.Attributes["SortExpression"] = e.SortExpression.ToString ();
            BindGrid ();
        }
        
        protected void UserGrid_Edit (object sender, DataGridCommandEventArgs e) {
            UserGrid.EditItemIndex = e.Item.ItemIndex;
            BindGrid ();
        }
        
        protected void UserGrid_CancelEdit (object sender, DataGridCommandEventArgs e) {
            UserGrid.EditItemIndex = -1;
            BindGrid ();
        }
        
        protected void UserGrid_Update (object sender, DataGridCommandEventArgs e) {
            if (Page.IsValid) {
                // DataKeys holds each row's key value, which must be an int for this cast. The
                // row's edit template must also contain EditPassword and EditUserName text boxes.
                int id = (int) UserGrid.DataKeys[e.Item.ItemIndex];
                String pwd = ((TextBox) e.Item.FindControl("EditPassword")).Text;
                String username = ((TextBox) e.Item.FindControl("EditUserName")).Text;
                User application = new User (id);
                application.UserName = username;
                application.Password = pwd;
                
                application.Update ();
                UserGrid.EditItemIndex = -1;
                BindGrid ();
            }
        }
    }
}
