/*
 * Shows one product's details, chosen by the ProdID request parameter, and also carries the
 * sidebar login form. On the first request Page_Load increments the product's view count, then
 * loads the product and its category into private fields. tbProduct.DataBind exposes those fields
 * to the page's binding expressions through the read-only properties. Postbacks do neither step.
 * The login and register buttons work as on the other site pages.
 */
namespace TorleTia.WebModules.ProductManager.Web 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.ProductManager.Business;
	using TorleTia.CompanySite.Web;
	using TorleTia.WebModules.Accounts.Business;
	using System.Web.Security;
	/// <summary>
	///		产品详细资料.
	/// </summary>
	public class ViewProduct : SitePage
	{
		protected System.Web.UI.HtmlControls.HtmlTable tbProduct;
		protected System.Web.UI.HtmlControls.HtmlTable leftTable;
		protected System.Web.UI.WebControls.TextBox LbProdDesc;
		private string lbProdName;
		private string lbClick;
		private string pictProdUrl;
		private string lbProdCate;
		private int prodID;
		private int prodCateID;

		/// <summary>
		/// 初始化
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the response by default, so a request without ProdID never
			// reaches the parse below.
			if(Request.Params["ProdID"]==null)
			{
				Response.Redirect("ShowProduct.aspx");
			}

			// A non-numeric ProdID makes int.Parse throw a FormatException.
			prodID = int.Parse(Request.Params["ProdID"].ToString());
			if(!IsPostBack)
			{				
				//增加产品的浏览次数
				AddClickDown(prodID);
				BindDataList();
			}
		}

		/// <summary>
		/// 绑定产品
		/// </summary>
		protected void BindDataList()
		{
			Business.Product product = new Business.Product(prodID);
			prodCateID = product.ProdCateID;
			Category category = new Category(prodCateID);
			this.lbProdName = product.ProdName;
			this.lbProdCate = category.ProdCateName;
			LbProdDesc.Text = product.ProdDesc;			  
			this.lbClick = product.Click.ToString();
			// Picture file names are resolved under /ProdPic/, e.g. PictUrl "a.jpg" gives
			// "/ProdPic/a.jpg".
			this.pictProdUrl = "/ProdPic/" + product.PictUrl;
			// The fields above must be filled before this call, because the table's binding
			// expressions read them through the properties when it binds.
			this.tbProduct.DataBind();				
		}
	

/// <summary>
/// 增加浏览量
/// </summary>
/// <param name="prodID"></param>
		private void AddClickDown(int prodID)
		{
			Business.Product product = new Business.Product(prodID);
			product.AddClickDown(prodID);
		}

		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox Password;
		protected System.Web.UI.WebControls.ImageButton btn_login;
		protected System.Web.UI.WebControls.ImageButton btn_register;
		protected System.Web.UI.WebControls.Label lbMessage;
        
		private void btn_login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{		
			SitePrincipal u = SitePrincipal.ValidateLogin(UserName.Text,Password.Text);
			if(u==null)
			{
				lbMessage.Text="用户名或密码错误";
				lbMessage.Visible = true;
				return;
			}
			this.Context.User = u;			
			FormsAuthentication.SetAuthCookie(UserName.Text, true);
			Response.Redirect("Index.aspx");
		
		}

		private void btn_register_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("/Users/Register.aspx");
		}

		/// <summary>
		/// Read by the data-binding expressions; it returns null on postbacks, where BindDataList
		/// doesn't run.
		/// </summary>
		public string LbProdName
		{
			get { return lbProdName; }
		}

		public string LbClick
		{
			get { return lbClick; }
		}

		public string PictProdUrl
		{
			get { return pictProdUrl; }
		}

		public string LbProdCate
		{
			get { return lbProdCate; }
		}
		/// <summary>
		/// 初始化
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			base.OnInit(e);
			InitializeComponent();
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器来修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.btn_login.Click += new System.Web.UI.ImageClickEventHandler(this.btn_login_Click);
			this.btn_register.Click += new System.Web.UI.ImageClickEventHandler(this.btn_register_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
