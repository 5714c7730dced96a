/*
 * Manages the news items of one category: a dropdown picks the category, radio buttons switch
 * between approved and pending items, and a grid pages, sorts, edits and deletes them. The
 * category ID comes from the request and is copied into a grid attribute on each request; BindGrid
 * reads it from there or falls back to the dropdown. AddNew_Click adds an item with an optional
 * picture, which IsImageFile must accept before the file is written to disk.
 */
namespace TorleTia.WebModules.NewsManager.Web
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TorleTia.WebModules.NewsManager.Business;	
	using TorleTia.CompanySite.Web;

	public class News : SitePage
	{
		protected System.Web.UI.WebControls.DropDownList CatDropDown;
		protected System.Web.UI.WebControls.TextBox EditTitle, EditBody;
		protected System.Web.UI.WebControls.CheckBox EditApproved;
		protected System.Web.UI.WebControls.DataGrid NewsGrid;
		protected System.Web.UI.WebControls.LinkButton AddNew, CancelAddNew;
		protected System.Web.UI.WebControls.HyperLink AddCancel;
		protected System.Web.UI.WebControls.Table TableAddNews;
		protected System.Web.UI.WebControls.TextBox NewTitle, NewBody;
		protected System.Web.UI.WebControls.CheckBox NewApproved;
		protected System.Web.UI.WebControls.Button Create;
		protected System.Web.UI.WebControls.TableRow AddNewControlsRow, CreateNewRow;
		protected System.Web.UI.WebControls.TableCell AddNewResultCell;
		protected System.Web.UI.WebControls.Label AddNewError;
		protected System.Web.UI.WebControls.RadioButton ShowApproved;
		protected System.Web.UI.WebControls.Table TableNews1;
		protected System.Web.UI.WebControls.Table TableNews;
		protected System.Web.UI.WebControls.RadioButton ShowPending;
		protected System.Web.UI.HtmlControls.HtmlInputFile UploadedFile;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{		
			// 检查用户是否通过检验
			if(!Context.User.Identity.IsAuthenticated)
				Response.Redirect("../../error.htm");
			
			// 查看地址栏里是否有新闻分类ID
			string newsCateID = Request.Params["NewsCateID"];
			// Copied on every request, so a request without NewsCateID leaves the attribute null
			// and BindGrid uses the dropdown's selection instead.
			NewsGrid.Attributes["NewsCateID"] = newsCateID;

			if (!Page.IsPostBack)
			{
				// 绑定下拉菜单
				DataView view = Category.GetCategories().Tables[0].DefaultView;
				CatDropDown.DataSource = view;
				CatDropDown.DataBind();

				// 如果新闻ID存在则选中一个下拉菜单
				if (newsCateID != null)
					CatDropDown.SelectedIndex = CatDropDown.Items.IndexOf(CatDropDown.Items.FindByValue(newsCateID));
							
				BindGrid();
			}
		}

		protected void BindGrid()
		{
			int catID;

			// Get the category ID from the grid or the dropdown list
			if (NewsGrid.Attributes["NewsCateID"] != null)
				catID = int.Parse(NewsGrid.Attributes["NewsCateID"]);
			else
				catID = int.Parse(CatDropDown.SelectedItem.Value);
			// Bind data to grid
			DataView view;
			// ShowApproved picks the approved list; otherwise the pending list is loaded.
			if (ShowApproved.Checked == true)
				view = new Category(catID).GetAdminNews(true,0).Tables[0].DefaultView;
			else
				view = new Category(catID).GetAdminNews(false,0).Tables[0].DefaultView;
			if(NewsGrid.Attributes["SortExpression"] != "")
				view.Sort = NewsGrid.Attributes["SortExpression"];

			NewsGrid.DataSource = view;
			NewsGrid.DataBind();
		}

		protected void CatDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Get the category by the selection
			Response.Redirect("News.aspx?NewsCateID=" + CatDropDown.SelectedItem.Value);
		}

		protected void ShowNews_CheckedChanged(object sender, System.EventArgs e)
		{
			BindGrid();
		}

		protected void NewsGrid_PageChanged(object sender, DataGridPageChangedEventArgs e)
		{
			UnselectGridItem();
			AddNewError.Visible = false; ShowAddNewControls(false);
			// CurrentPageIndex is set before BindGrid because binding renders the page at that
			// index.
			NewsGrid.CurrentPageIndex = e.NewPageIndex;
			BindGrid();
		}

		protected void NewsGrid_Sort(object sender, DataGridSortCommandEventArgs e)
		{
			UnselectGridItem();
			AddNewError.Visible = false; ShowAddNewControls(false);
			NewsGrid.EditItemIndex = -1;
			NewsGrid.Attributes["SortExpression"] = e.SortExpression.ToString();
			BindGrid();
		}

		protected void NewsGrid_Edit(object sender, DataGridCommandEventArgs e)
		{
			UnselectGridItem();
			AddNewError.Visible = false; ShowAddNewControls(false);
			NewsGrid.EditItemIndex = e.Item.ItemIndex;
			BindGrid();
		}

		protected void NewsGrid_CancelEdit(object sender, DataGridCommandEventArgs e)
		{
			NewsGrid.EditItemIndex = -1;
			BindGrid();
		}

		protected void NewsGrid_Update(object sender, DataGridCommandEventArgs e)
		{
			if (IsValid) 
			{
				// The key comes from the edited row's index and the three edit controls are found
				// inside that row, so only that item's title, body and approval are overwritten.
				int newsID = (int) NewsGrid.DataKeys[e.Item.ItemIndex];
				// Get data from grid
				string title = ((TextBox) e.Item.FindControl("EditTitle")).Text;
				string body = ((TextBox) e.Item.FindControl("EditBody")).Text;
				bool approved = ((CheckBox) e.Item.FindControl("EditApproved")).Checked;

				// update the news to database
				TorleTia.WebModules.NewsManager.Business.News news = new TorleTia.WebModules.NewsManager.Business.News(newsID);
				news.Title = title;
				news.Body = body;
				news.Approved = approved;
				news.Update();

				NewsGrid.EditItemIndex = -1;
				BindGrid();
			}
		}

		protected void NewsGrid_Delete(object sender, DataGridCommandEventArgs e)
		{
			UnselectGridItem();
			AddNewError.Visible = false; ShowAddNewControls(false);
			NewsGrid.EditItemIndex = -1;
			
			int newsID = (int) NewsGrid.DataKeys[e.Item.ItemIndex];
			TorleTia.WebModules.NewsManager.Business.News news = new TorleTia.WebModules.NewsManager.Business.News(newsID);
			news.Delete();
			BindGrid();
		}

		protected void NewsGrid_SelectionChanged(object sender, EventArgs e)
		{
			ShowAddNewControls(false);
			int newsID = Int32.Parse( NewsGrid.DataKeys[NewsGrid.SelectedIndex].ToString ());
			NewsGrid.EditItemIndex = -1;
			BindGrid();
		}

		protected void AddNew_Click(object sender, System.EventArgs e)
		{
			if (IsValid) 
			{
				// Get data from the text boxes
				int categoryID = int.Parse(CatDropDown.SelectedItem.Value);
				string title = NewTitle.Text;
				string body = NewBody.Text;
				bool approved = NewApproved.Checked;
				int subject = 60;

				// 添加图片新闻
				Category category = new Category (categoryID);
				string newImgPath;

				// 如果上传非空,则保存,否则填0
				if(UploadedFile.PostedFile != null && UploadedFile.PostedFile.FileName.Length > 0)
				{
					HttpFileCollection uploadFileColl = System.Web.HttpContext.Current.Request.Files; 
					HttpPostedFile aFile = uploadFileColl[0]; //只能上传一个图片
					
					//检查是否是图片文件			
					if(aFile.ContentType.ToString().ToLower().IndexOf("image")<0 || !IsImageFile(UploadedFile.PostedFile))
					{
						AddNewError.Text = "无效的图形格式";
						AddNewError.Visible = true;
						return ;
					}
					
					string dirPath = Server.MapPath("/NewsPic/");

					// The stored name is the current date as yyMMdd followed by the client's file
					// name without any folder part, so photo.jpg becomes six digits then
					// photo.jpg.
					newImgPath = System.DateTime.Now.ToString("yyMMdd")+System.IO.Path.GetFileName(UploadedFile.PostedFile.FileName);

					try 
					{
						// If SaveAs throws, its message is shown and no news item is added.
						UploadedFile.PostedFile.SaveAs(System.IO.Path.Combine(dirPath, newImgPath));
					}
					catch (Exception exception) 
					{
						AddNewError.Text = "新闻图片上载失败!" + exception.Message; 
						AddNewError.Visible = true;
						return ;
					}
				}
				else //如果没有图片,则放置0
				{
					newImgPath = "0";
				}
				
				// Add the news item to the database
				if(category.AddNews(title, body, subject, approved, newImgPath).ID < 0)
				{
					AddNewError.Visible = true;
				}

				// Hide the add new controls and refresh the grid
				ShowAddNewControls(false);
				BindGrid();
			}
		}

		/// <summary>
		/// Returns true only when the file has an extension, its content decodes as an image, and a
		/// decoder for that image's format lists that extension.
		/// </summary>
		private static bool IsImageFile(HttpPostedFile file)
		{
			string ext = System.IO.Path.GetExtension(file.FileName);
			if(ext == null || ext.Length == 0)
				return false;
			try
			{
				using(System.Drawing.Image img = System.Drawing.Image.FromStream(file.InputStream))
				{
					foreach(System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
					{
						// Example: "photo.JPG" holding JPEG data matches the JPEG decoder, whose
						// list includes "*.JPG"; trimming the "*" gives ".JPG", equal to the
						// extension ignoring case, while PNG data named ".jpg" finds no match and
						// yields false.
						if(codec.FormatID != img.RawFormat.Guid || codec.FilenameExtension == null)
							continue;
						foreach(string pattern in codec.FilenameExtension.Split(';'))
						{
							if(string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase))
								return true;
						}
					}
				}
			}
			catch(ArgumentException)
			{
			}
			finally
			{
				// Content that cannot be decoded makes FromStream throw ArgumentException, which
				// ends in false; either way the stream is rewound so later reads start at its
				// first byte.
				file.InputStream.Position = 0;
			}
			return false;
		}

		protected void CancelAddNew_Click(object sender, System.EventArgs e)
		{
			ShowAddNewControls(false);
		}

		protected void Create_Click(object sender, System.EventArgs e)
		{
			UnselectGridItem();
			AddNewError.Visible = false;
			ShowAddNewControls(true);
			NewsGrid.EditItemIndex = -1;
			BindGrid();			
		}

		protected void UnselectGridItem()
		{
			NewsGrid.SelectedIndex = -1;
		}

		/// <summary>
		/// Resets the entry fields with approval checked by default, and shows either the entry row
		/// or the Create row with the result cell, never both.
		/// </summary>
		protected void ShowAddNewControls(bool ShowControls)
		{
			NewTitle.Text = "";
			NewBody.Text = "";
			NewApproved.Checked = true;

			CreateNewRow.Visible = !ShowControls;
			AddNewResultCell.Visible = !ShowControls;
			AddNewControlsRow.Visible = ShowControls;
		}

		/// <summary>
		/// Each call loads the news item again by its ID just to return its body.
		/// </summary>
		protected string GetNewsText(int newsID)
		{
			TorleTia.WebModules.NewsManager.Business.News news = new TorleTia.WebModules.NewsManager.Business.News(newsID);

			return news.Body;
		}

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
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
	}
}
