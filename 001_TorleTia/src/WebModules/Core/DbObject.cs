using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace TorleTia.WebModules.Data
{
	/// <summary>
	/// The base class of every data class: runs a stored procedure on the database named by the
	/// ConnectionString app setting (MariaDB stands in for SQL Server here).
	/// </summary>
	public class DbObject
	{
		protected string connectionString;

		public DbObject()
		{
			connectionString = ConfigurationManager.AppSettings["ConnectionString"];
		}

		/// <summary>
		/// Builds the command, copying each caller's parameter (name without the @, value, direction).
		/// A string input longer than its parameter's size is cut to that size, as SQL Server does.
		/// </summary>
		private MySqlCommand BuildCommand(MySqlConnection connection, string storedProcName, IDataParameter[] parameters)
		{
			MySqlCommand command = new MySqlCommand(storedProcName, connection);
			command.CommandType = CommandType.StoredProcedure;
			foreach (IDataParameter parameter in parameters)
			{
				object value = parameter.Value ?? DBNull.Value;
				int size = ((IDbDataParameter)parameter).Size;
				if (parameter.Direction == ParameterDirection.Input && value is string && size > 0 && ((string)value).Length > size)
				{
					value = ((string)value).Substring(0, size);
				}
				MySqlParameter p = new MySqlParameter(parameter.ParameterName.TrimStart('@'), value);
				p.Direction = parameter.Direction;
				if (parameter.Direction != ParameterDirection.Input)
				{
					p.DbType = parameter.DbType;
				}
				command.Parameters.Add(p);
			}
			return command;
		}

		/// <summary>
		/// Copies the output values back into the caller's parameters.
		/// </summary>
		private void CopyOutput(MySqlCommand command, IDataParameter[] parameters)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].Direction != ParameterDirection.Input)
				{
					parameters[i].Value = command.Parameters[i].Value;
				}
			}
		}

		protected int RunProcedure(string storedProcName, IDataParameter[] parameters, out int rowsAffected)
		{
			using (MySqlConnection connection = new MySqlConnection(connectionString))
			{
				connection.Open();
				MySqlCommand command = BuildCommand(connection, storedProcName, parameters);
				rowsAffected = command.ExecuteNonQuery();
				CopyOutput(command, parameters);
				return rowsAffected;
			}
		}

		protected DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, string tableName)
		{
			using (MySqlConnection connection = new MySqlConnection(connectionString))
			{
				connection.Open();
				MySqlCommand command = BuildCommand(connection, storedProcName, parameters);
				DataSet dataSet = new DataSet();
				new MySqlDataAdapter(command).Fill(dataSet, tableName);
				CopyOutput(command, parameters);
				return dataSet;
			}
		}

		protected DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, string tableName, out int totalCount)
		{
			DataSet dataSet = RunProcedure(storedProcName, parameters, tableName);
			totalCount = 0;
			foreach (IDataParameter parameter in parameters)
			{
				if (parameter.ParameterName == "@TotalCount" && parameter.Value != DBNull.Value)
				{
					totalCount = Convert.ToInt32(parameter.Value);
				}
			}
			return dataSet;
		}
	}
}
