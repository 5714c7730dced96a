/*
 * Data access for a shop's product categories and products, where each method builds a
 * SqlParameter array for a named stored procedure and passes it to RunProcedure, inherited from
 * DbObject. Lists come back as DataSets whose table is named "Categories" or "Product". Single
 * records are copied into the plain CategoryDetails and ProductDetails holders. Updates and
 * deletes report success only when the value returned through RunProcedure's out argument is 1.
 * Inserts read the new key from an output parameter instead. Neither data class keeps fields of
 * its own, so calls need no particular order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TorleTia.WebModules.Data;

namespace TorleTia.WebModules.ProductManager.Data
{
    /// <summary>
    /// Filled by Categories.GetDetails, where a ProdCateID of -1 signals that the procedure
    /// returned no row.
    /// </summary>
    public class CategoryDetails {
        public int ProdCateID;
        public string ProdCateName;

        public CategoryDetails() { }
    }

    /// <summary>
    /// Every method builds its parameters from scratch, so instances can be reused across calls.
    /// </summary>
    public class Categories : DbObject
    {
        // get list of Categories
        public DataSet GetCategories()
        {
            // The procedure takes no inputs, so an empty array is passed and the result table is
            // named "Categories".
            string procName = "up_Shop_GetCategories";
            IDataParameter[] parameters = new IDataParameter[] {
			};
			return RunProcedure(procName, parameters, "Categories");
		}

        // get details for a single category
        public CategoryDetails GetDetails(int prodcateID){
            SqlParameter[] parameters = { 
                    new SqlParameter("@ProdCateID", SqlDbType.Int, 4)
            };
            parameters[0].Value = prodcateID;

            // Only the first row of the first table is read, and any further rows are ignored.
            using (DataSet dr = (DataSet)RunProcedure("up_Shop_GetCategoryDetails", parameters, "Categories")) {
                // build the details object
                CategoryDetails details = new CategoryDetails();

                // retrieve the record
                if (dr.Tables[0].Rows.Count > 0) {
                    DataRow row = dr.Tables[0].Rows[0];
                    // Get the Details values.
                    details.ProdCateID = (int)row["ProdCateID"];
                    // ToString turns a DBNull name into an empty string, whereas the int cast
                    // above would throw on a DBNull ID.
                    details.ProdCateName = row["ProdCateName"].ToString();
                } else
                    details.ProdCateID = -1;

                return details;
            }
        }

        // get details for a single category row
        public DataRow GetDetailsRow(int prodcateID) {
            SqlParameter[] parameters = { 
                    new SqlParameter("@ProdCateID", SqlDbType.Int, 4)
            };
            parameters[0].Value = prodcateID;

            using (DataSet dr = (DataSet)RunProcedure("up_Shop_GetCategoryDetails", parameters, "Categories")) {
                // There is no row-count check here, so the caller must pass an existing ID;
                // otherwise Rows[0] throws IndexOutOfRangeException.
                return dr.Tables[0].Rows[0];
            }
        }

        // Delete a single category
        public bool Delete(int prodcateID) {
            // Execute
            SqlParameter[] parameters = { 
                    new SqlParameter("@ProdCateID", SqlDbType.Int, 4)
            };
            parameters[0].Value = prodcateID;

            int retVar = 0;
            // retVar is set by this RunProcedure overload, and only a value of exactly 1 counts as
            // success, so 0 or any other number yields false.
            RunProcedure("up_Shop_DeleteCategory", parameters, out retVar);

            return (retVar == 1);
        }

        // Update a single category
        public bool Update(int prodcateID, string prodcateName) {
            // Execute
            SqlParameter[] parameters = { 
                    new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
                    new SqlParameter("@ProdCateName", SqlDbType.NVarChar, 50)
            };
            parameters[0].Value = prodcateID;
            // Trim runs before the call, so a null name throws NullReferenceException before the
            // database is reached.
            parameters[1].Value = prodcateName.Trim();

            int retVar = 0;
            RunProcedure("up_Shop_UpdateCategory", parameters, out retVar);

            return (retVar == 1);
        }

        // Add a single category
        public int Add(string prodcateName) {
            // Execute
            SqlParameter[] parameters = { 
				new SqlParameter("@ProdCateName", SqlDbType.NVarChar, 50),
                new SqlParameter("@ProdCateID", SqlDbType.Int, 4)
            };
			parameters[0].Value = prodcateName.Trim();
			// The ID is output-only because the insert procedure supplies the new key instead of
			// taking one.
			parameters[1].Direction = ParameterDirection.Output;

            int retVar = 0;
			RunProcedure("up_Shop_InsertCategory", parameters, out retVar);

            // The output value can only be read after RunProcedure has returned, and retVar is not
            // consulted for this result.
            return (int)parameters[1].Value;
        }
    }
    /// <summary>
    /// Fields mirror columns of up_Shop_GetProductDetails, and Product.GetDetails sets ProdID to -1
    /// when no row comes back.
    /// </summary>
    public class ProductDetails {
	    public int ProdID;
	    public int ProdCateID;
        public string ProdName;
        public string ProdDesc;
	    public string PictUrl;
	    public int Click;

        public ProductDetails() { }
    }

    /// <summary>
    /// Follows the same parameter-then-RunProcedure pattern as Categories, with result tables named
    /// "Product".
    /// </summary>
    public class Product : DbObject
    {
		// get list of Products
		public DataSet GetProduct(int prodcateID, int topNum) {
			// Both values are passed to the procedure unchanged; choosing rows by category and
			// count is left to the procedure.
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@TopNum", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodcateID;
			parameters[1].Value = topNum;

                return RunProcedure("up_Shop_GetProduct", parameters, "Product");
        }

		// get list of Product Topline
		public DataSet GetProdTopline(int prodcateID, int topNum) {
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@TopNum", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodcateID;
			parameters[1].Value = topNum;

			return RunProcedure("up_Shop_GetProdTopline", parameters, "Product");
		}

		// get details for a single Product
		public ProductDetails GetDetails(int prodID){
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdID", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodID;

			using (DataSet dr = (DataSet)RunProcedure("up_Shop_GetProductDetails", parameters, "Product")) {
				// build the details object
				ProductDetails details = new ProductDetails();

                // retrieve the record
                if (dr.Tables[0].Rows.Count > 0) {
                    // Only the first row is copied, and the int casts below throw if ProdCateID or
                    // Click is DBNull.
                    DataRow row = dr.Tables[0].Rows[0];
                    // Get the Details values.
                    details.ProdCateID = (int)row["ProdCateID"];
                    details.ProdName = row["ProdName"].ToString();
                    details.ProdDesc = row["ProdDesc"].ToString();
                    details.PictUrl = row["PictUrl"].ToString();
                    details.Click = (int)row["Click"];
                } else
                    details.ProdID = -1;

                return details;
            }
		}

		// get Product count
		public int GetProdCount() {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdCount", SqlDbType.Int, 4)
			};
			// The only parameter is output-only, and its value becomes the count once the call has
			// finished.
			parameters[0].Direction = ParameterDirection.Output;

			int retVar = 0;
			RunProcedure("up_Shop_GetProdCount", parameters, out retVar);

			return (int)parameters[0].Value;
		}

		// get details for a single Product row
		public DataRow GetDetailsRow(int prodID) {
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdID", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodID;

			using (DataSet dr = (DataSet)RunProcedure("up_Shop_GetProductDetails", parameters, "Product")) {
				// As with the category version, an unknown ID leaves the table empty and Rows[0]
				// throws.
				return dr.Tables[0].Rows[0];
			}
		}

		// Delete a single Product
		public bool Delete(int prodID) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdID", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodID;

			int retVar = 0;
			// Returns true only when the value returned through retVar is 1.
			RunProcedure("up_Shop_DeleteProduct", parameters, out retVar);

			return (retVar == 1);
		}

		// Update a single Product
		public bool Update(int prodID, int prodCateID, string prodName, string prodDesc, string pictUrl) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdID", SqlDbType.Int, 4),
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@ProdName", SqlDbType.NVarChar, 400),
				new SqlParameter("@ProdDesc", SqlDbType.NText),
				new SqlParameter("@PictUrl", SqlDbType.VarChar, 255)
			};
			// @ProdDesc is NText with no size, while the name and picture path have fixed maximum
			// sizes.
			parameters[0].Value = prodID;
			parameters[1].Value = prodCateID;
			parameters[2].Value = prodName.Trim();
			parameters[3].Value = prodDesc.Trim();
			// All three strings are trimmed before the call, so a null in any of them throws
			// before the database is reached.
			parameters[4].Value = pictUrl.Trim();

			int retVar = 0;
			RunProcedure("up_Shop_UpdateProduct", parameters, out retVar);

			return (retVar == 1);
		}

		// Update the Product Click
		public bool AddClickDown(int prodID) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdID", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodID;

			int retVar = 0;
			// Success again means a returned value of exactly 1.
			RunProcedure("up_Shop_AddProductClick", parameters, out retVar);

			return (retVar == 1);
		}

		// Add a single Product
		public int Add(int prodcateID, string prodName, string prodDesc, string pictUrl) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@ProdName", SqlDbType.NVarChar, 400),
				new SqlParameter("@ProdDesc", SqlDbType.NText),
				new SqlParameter("@PictUrl", SqlDbType.VarChar, 255),
				new SqlParameter("@ProdID", SqlDbType.Int, 4)
			};
			parameters[0].Value = prodcateID;
			parameters[1].Value = prodName.Trim();
			parameters[2].Value = prodDesc.Trim();
			parameters[3].Value = pictUrl.Trim();
			// @ProdID comes last and is output-only; the new product's key is read from it after
			// the call.
			parameters[4].Direction = ParameterDirection.Output;

			int retVar = 0;
			RunProcedure("up_Shop_InsertProduct", parameters, out retVar);

			return (int)parameters[4].Value;
		}

		// Search Product for searchVar
		public DataSet SearchProduct(string searchVar, int prodCateID, int pageNumber, out int totalCount) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@SearchVar", SqlDbType.NVarChar, 100),
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@PageNumber", SqlDbType.Int, 4),
				new SqlParameter("@TotalCount", SqlDbType.Int, 4)
			};
			// The search text is passed untrimmed here, unlike in AdmProdSearch.
			parameters[0].Value = searchVar;
			parameters[1].Value = prodCateID;
			parameters[2].Value = pageNumber;
			parameters[3].Direction = ParameterDirection.Output;

			// This RunProcedure overload fills totalCount alongside the DataSet, and @TotalCount
			// is declared as output for the procedure to set.
			return RunProcedure("up_Shop_ProductSearch", parameters, "Product", out totalCount);
		}

		// Get adm-Product Search
		public DataSet AdmProdSearch(string searchVar) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@SearchVar", SqlDbType.NVarChar, 100)
			};
			// Trim means a null search string throws NullReferenceException before the call.
			parameters[0].Value = searchVar.Trim();

			return RunProcedure("up_Shop_AdmProdSearch", parameters, "Product");
		}

		// get list of Product Topline
		public DataSet GetProductTopline(int prodCateID, int topNum) {
			// Execute
			SqlParameter[] parameters = { 
				new SqlParameter("@ProdCateID", SqlDbType.Int, 4),
				new SqlParameter("@TopNum", SqlDbType.Int, 4)
			};
			// Uses the same procedure and parameters as GetProdTopline, so both give the same
			// result for the same inputs.
			parameters[0].Value = prodCateID;
			parameters[1].Value = topNum;

			return RunProcedure("up_Shop_GetProdTopline", parameters, "Product");
		}

    }

}
