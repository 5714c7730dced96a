using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.Forums.Data
{
	#region CategoryDetails
	/// <summary>
	/// A flat holder for one category row. CategoryID is -1 when GetDetails found nothing.
	/// </summary>
	public class CategoryDetails
	{
		public int CategoryID;
		public string Name;
		public int Position;
	}
	#endregion

	#region Categories
	/// <summary>
	/// Forum category data access. Every operation calls a stored procedure through the DbObject
	/// helpers and adds no SQL of its own.
	/// </summary>
	public class Categories : DbObject
	{
		#region Constructors
		public Categories()
		{}
		#endregion

		#region GetCategories
		public DataSet GetCategories()
		{
			// The procedure takes no arguments.
			SqlParameter[] prams = {};

			// Every category, ordered by Position.
			return RunProcedure("up_Forums_GetCategories", prams, "Categories");
		}
		#endregion

		#region GetDetails
		public CategoryDetails GetDetails(int categoryID)
		{
			SqlParameter[] prams = { new SqlParameter("@CategoryID", SqlDbType.Int, 4) };
			prams[0].Value = categoryID;

			DataSet ds = RunProcedure("up_Forums_GetCategoryDetails", prams, "Categories");
			try
			{
				CategoryDetails category = new CategoryDetails();
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					category.CategoryID = (int)row["CategoryID"];
					category.Name = row["Name"].ToString();
					category.Position = (int)row["Position"];
				}
				else
				{
					// -1 marks "not found" for callers. Name stays null.
					category.CategoryID = -1;
				}
				return category;
			}
			finally
			{
				if (ds != null) { ds.Dispose(); }
			}
		}
		#endregion

		#region Add
		public int Add(string name, int position)
		{
			int rowsAffected;
			SqlParameter[] prams = {
								new SqlParameter("@Name", SqlDbType.NVarChar, 100),
								new SqlParameter("@Position", SqlDbType.Int, 4),
								new SqlParameter("@CategoryID", SqlDbType.Int, 4)
								};
			prams[0].Value = name;
			prams[1].Value = position;
			// The procedure fills @CategoryID with the new category's id.
			prams[2].Direction = ParameterDirection.Output;

			RunProcedure("up_Forums_InsertCategory", prams, out rowsAffected);

			return (int)prams[2].Value;
		}
		#endregion

		#region Update
		public bool Update(int categoryID, string name, int position)
		{
			int rowsAffected;
			SqlParameter[] prams = {
						new SqlParameter("@CategoryID", SqlDbType.Int, 4),
						new SqlParameter("@Name", SqlDbType.NVarChar, 100),
						new SqlParameter("@Position", SqlDbType.Int, 4) };
			prams[0].Value = categoryID;
			prams[1].Value = name;
			prams[2].Value = position;

			RunProcedure("up_Forums_UpdateCategory", prams, out rowsAffected);

			// Success means exactly one row changed.
			return (rowsAffected == 1);
		}
		#endregion

		#region Delete
		public bool Delete(int categoryID)
		{
			int rowsAffected;
			SqlParameter[] prams = { new SqlParameter("@CategoryID", SqlDbType.Int, 4) };
			prams[0].Value = categoryID;

			// The category's forums, topics and replies go with it.
			RunProcedure("up_Forums_DeleteCategory", prams, out rowsAffected);

			return (rowsAffected == 1);
		}
		#endregion
	}
	#endregion
}
