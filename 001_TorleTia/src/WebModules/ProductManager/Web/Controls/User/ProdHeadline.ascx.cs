namespace TorleTia.WebModules.ProductManager.Web.Controls.User {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using TorleTia.WebModules.ProductManager.Business;

    public class ProdHeadline : System.Web.UI.UserControl {
        protected System.Web.UI.WebControls.Repeater ProdDataList;

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e) {
            // Put user code to initialize the page here
            if( !IsPostBack ) {
                // Bound only on first load. Postbacks restore the repeater from view state.
                DataBind();
            }
        }

        /// <summary>
        /// Overrides DataBind without calling the base method, so only ProdDataList is bound. Other
        /// binding expressions in the control are not evaluated.
        /// </summary>
        public override void DataBind() {
            DataView dataView = new Category(0).GetProductTopline(8).Tables[0].DefaultView;
            ProdDataList.DataSource = dataView;
            ProdDataList.DataBind();
        }
    }
}
