namespace TorleTia.WebModules.NewsManager.Web.Controls.User
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.NewsManager.Business;

	public abstract class NewsHeadlines : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater NewsDataList;

		public NewsHeadlines()
		{
			// Init is hooked from the constructor instead of an OnInit override, which still
			// attaches Page_Load before Load fires.
			this.Init += new System.EventHandler(Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (!IsPostBack)
				DataBind();
		}

		public override void DataBind()
		{
			// Bind data to grid
			DataView view = new Category(1).GetNewsTopline(8).Tables[0].DefaultView;
			NewsDataList.DataSource = view;
			NewsDataList.DataBind();
		}
		#region Web Form Designer generated code
		private void Page_Init(object sender, System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
