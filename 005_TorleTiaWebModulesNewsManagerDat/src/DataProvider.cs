/*
 * Wraps the news module's SQL Server stored procedures for categories and news items in two data
 * classes derived from DbObject. Each method builds a SqlParameter array, fills in the values
 * (trimming text), marks any output parameter and hands everything to the inherited RunProcedure
 * overloads under a procedure name. Results come back in one of three ways: as a DataSet, as a
 * status integer that counts as success only when it equals 1, or as a new id read from an output
 * parameter. The detail lookups copy the first result row into CategoryDetails or NewsDetails.
 * Neither data class declares fields of its own.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.NewsManager.Data
{
	/// <summary>
	/// Plain carrier filled by Categories.GetDetails; a NewsCateID of -1 marks a lookup that found
	/// no row.
	/// </summary>
	public class CategoryDetails
	{
		public int NewsCateID;
		public string NewsCateName;
	}

	public class Categories: DbObject
	{
		public Categories()
		{
		}

		public DataSet GetCategories()
		{
			const string spName = "up_News_GetCategories";
			IDataParameter[] commandParameters = new IDataParameter[]
			{
			};
			return base.RunProcedure(spName, commandParameters, "Categories");
		}

		/// <summary>
		/// Returns an object even when the category does not exist, so callers must test NewsCateID
		/// against -1 rather than null.
		/// </summary>
		public CategoryDetails GetDetails(int newsCateID)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsCateID;
			DataSet ds = base.RunProcedure("up_News_GetCategoryDetails", commandParameters, "Categories");
			// The finally block disposes the DataSet on both the return path and an exception
			// path, such as a failed cast when NewsCateID is DBNull.
			try
			{
				CategoryDetails categoryDetails = new CategoryDetails();
				if ( ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
					categoryDetails.NewsCateID = (int)dr["NewsCateID"];
					categoryDetails.NewsCateName = dr["NewsCateName"].ToString();
				}
				else
				{
					categoryDetails.NewsCateID = -1;
				}
				return categoryDetails;
			}
			finally
			{
                if (ds != null)
                {
                    ds.Dispose();
                }
			}
		}

		/// <summary>
		/// Unlike GetDetails there is no empty check, so an id with no matching row throws
		/// IndexOutOfRangeException from Rows[0] instead of returning a sentinel.
		/// </summary>
		public DataRow GetDetailsRow(int newsCateID)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsCateID;
			DataSet ds = base.RunProcedure("up_News_GetCategoryDetails", commandParameters, "Categories");
			try
			{
				return ds.Tables[0].Rows[0];
			}
			finally
			{
				if (ds != null)
				{
					ds.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns true only when the status reported by RunProcedure is exactly 1; any other
		/// value, including 0, gives false.
		/// </summary>
		public bool Delete(int newsCateID)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4)
			};
			commandParameters[0].Value = newsCateID;
			base.RunProcedure("up_News_DeleteCategory", commandParameters, out bStatus);
			return(bStatus == 1);
		}

		/// <summary>
		/// newsCateName must not be null, because Trim is called on it before the call. The name
		/// parameter is declared with size 100 here.
		/// </summary>
		public bool Update(int newsCateID, string newsCateName)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4),
				new SqlParameter("@NewsCateName", SqlDbType.NVarChar, 100)
			};
			commandParameters[0].Value = newsCateID;
			commandParameters[1].Value = newsCateName.Trim();
			base.RunProcedure("up_News_UpdateCategory", commandParameters, out bStatus);
			return(bStatus == 1);
		}

		public int Add(string newsCateName)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsCateName", SqlDbType.NVarChar, 50),
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4)
			};
			commandParameters[0].Value = newsCateName.Trim();
			commandParameters[1].Direction = ParameterDirection.Output;
			base.RunProcedure("up_News_InsertCategory", commandParameters, out bStatus);
			// The output value is read after RunProcedure returns; a DBNull left there by the
			// procedure makes this cast throw InvalidCastException.
			return((int)commandParameters[1].Value);
		}
	}

	/// <summary>
	/// Plain carrier filled by News.GetDetails; NewsID is -1 when no row was found, and the other
	/// fields then keep their defaults.
	/// </summary>
	public class NewsDetails
	{
		public int NewsID;
		public int NewsCateID;
		public string Title;
		public string Body;
		public int ExpireDate;
		public DateTime AddedDate;
		public bool Approved;
		public string ImageUrl;
	}

	public class News: DbObject
	{
		public News()
		{
		}

		public DataSet GetAdminNews(int newsCateID, bool currentApprovedOnly, int abstractLength, int topNum)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4),
				new SqlParameter("@CurrentApprovedOnly", SqlDbType.Bit, 1),
				new SqlParameter("@AbstractLength", SqlDbType.Int, 4),
				new SqlParameter("@TopNum", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsCateID;
			commandParameters[1].Value = currentApprovedOnly;
			commandParameters[2].Value = abstractLength;
			commandParameters[3].Value = topNum;
			return base.RunProcedure("up_News_GetAdminNews", commandParameters, "News");
		}

		/// <summary>
		/// The third parameter is declared as output, and its value reaches the caller through
		/// totalCount via the RunProcedure overload that takes an out argument.
		/// </summary>
		public DataSet GetNews(int newsCateID, int pageNumber, out int totalCount)
		{
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4),
				new SqlParameter("@PageNumber", SqlDbType.Int, 4),
				new SqlParameter("@TotalCount", SqlDbType.Int, 4)
			};
			commandParameters[0].Value = newsCateID;
			commandParameters[1].Value = pageNumber;
			commandParameters[2].Direction = ParameterDirection.Output;
			return base.RunProcedure("up_News_GetNews", commandParameters, "News", out totalCount);
		}

		public DataSet GetNewsTopline(int newsCateID, int topNum)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4),
				new SqlParameter("@TopNum", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsCateID;
			commandParameters[1].Value = topNum;
			return base.RunProcedure("up_News_GetNewsTopline", commandParameters, "News");
		}

		/// <summary>
		/// AddedDate and Approved go through Convert rather than a cast, while the int columns are
		/// cast directly and throw if they hold DBNull.
		/// </summary>
		public NewsDetails GetDetails(int newsID)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsID", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsID;
			DataSet ds = base.RunProcedure("up_News_GetNewsDetails", commandParameters, "News");
			try
			{
				NewsDetails news = new NewsDetails();
				if ( ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
					news.NewsID = (int)dr["NewsID"];
					news.NewsCateID = (int)dr["NewsCateID"];
					news.Title = dr["Title"].ToString();
					news.Body = dr["Body"].ToString();
					news.ExpireDate = (int)dr["ExpireDate"];
					news.AddedDate = Convert.ToDateTime(dr["AddedDate"]);
					news.Approved = Convert.ToBoolean(dr["Approved"]);
					news.ImageUrl = dr["ImageUrl"].ToString();
				}
				else
				{
					news.NewsID = -1;
				}
				return news;
			}
			finally
			{
                if (ds != null)
                {
                    ds.Dispose();
                }
			}
		}

		/// <summary>
		/// As with Categories.GetDetailsRow, a missing news id throws on Rows[0] instead of
		/// returning a sentinel.
		/// </summary>
		public DataRow GetDetailsRow(int newsID)
		{
			SqlParameter[] commandParameters = new SqlParameter[]{
				new SqlParameter("@NewsID", SqlDbType.Int, 4)};
			commandParameters[0].Value = newsID;
			DataSet ds = base.RunProcedure("up_News_GetNewsDetails", commandParameters, "News");
			try
			{
				return ds.Tables[0].Rows[0];
			}
			finally
			{
                if (ds != null)
                {
                    ds.Dispose();
                }
			}
		}

		public bool Delete(int newsID)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsID", SqlDbType.Int, 4)
			};
			commandParameters[0].Value = newsID;
			base.RunProcedure("up_News_DeleteNews", commandParameters, out bStatus);
			return(bStatus == 1);
		}

		/// <summary>
		/// Sends only the id, title, body, expiry and approval flag, so the category and image URL
		/// cannot be changed here. Title and body must be non-null because both are trimmed.
		/// </summary>
		public bool Update(int newsID, string title, string body, int expireDate, bool approved)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsID", SqlDbType.Int, 4),
				new SqlParameter("@Title", SqlDbType.NVarChar, 400),
				new SqlParameter("@Body", SqlDbType.NVarChar, 4000),
				new SqlParameter("@ExpireDate", SqlDbType.Int, 4),
				new SqlParameter("@Approved", SqlDbType.Bit, 1)
			};
			commandParameters[0].Value = newsID;
			commandParameters[1].Value = title.Trim();
			commandParameters[2].Value = body.Trim();
			commandParameters[3].Value = expireDate;
			commandParameters[4].Value = approved;
			base.RunProcedure("up_News_UpdateNews", commandParameters, out bStatus);
			return(bStatus == 1);
		}
		
		public int Add(int newsCateID, string title, string body, int expireDate, bool approved, string imageUrl)
		{
			int bStatus = 0;
			SqlParameter[] commandParameters = new SqlParameter[]
			{
				new SqlParameter("@NewsCateID", SqlDbType.Int, 4),
				new SqlParameter("@Title", SqlDbType.NVarChar, 400),
				new SqlParameter("@Body", SqlDbType.NVarChar, 4000),
				new SqlParameter("@ExpireDate", SqlDbType.Int, 4),
				new SqlParameter("@Approved", SqlDbType.Bit, 1),
				new SqlParameter("@ImageUrl", SqlDbType.VarChar, 100),
				new SqlParameter("@NewsID", SqlDbType.Int, 4)
			};
			commandParameters[0].Value = newsCateID;
			commandParameters[1].Value = title.Trim();
			commandParameters[2].Value = body.Trim();
			commandParameters[3].Value = expireDate;
			commandParameters[4].Value = approved;
			// Unlike title and body, imageUrl is passed without Trim, so a null value does not
			// throw here.
			commandParameters[5].Value = imageUrl;
			commandParameters[6].Direction = ParameterDirection.Output;
			base.RunProcedure("up_News_InsertNews", commandParameters, out bStatus);
			return((int)commandParameters[6].Value);
		}
	}

}
