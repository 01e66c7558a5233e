/*
 * Supplies throwaway SQLite databases and a way to run parameterised statements on them.
 * NewDatabase must run first because it switches the global BillConfig provider that the code
 * under test reads. Execute opens a fresh connection through the registered provider factory for
 * each statement.
 */
using System;
using System.Data.Common;
using System.IO;
using BillTemplateTools.HelpLib;

namespace BillTemplateTools.Tests
{
    /// <summary>
    /// New SQLite files made through Mono.Data.Sqlite; BillConfig's provider is set to it.
    /// </summary>
    internal static class Sqlite
    {
        public const string Provider = "Mono.Data.Sqlite";

        public static string NewDatabase()
        {
            // This changes shared global configuration, so every later test that reads BillConfig
            // sees this provider.
            BillConfig.CurrentConfig.DataProvider = Provider;
            // A new GUID file name gives each call its own file, so tests do not share rows; the
            // file is created only when a connection opens.
            return "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        }

        public static void Execute(string connectionString, string sql, params object[] values)
        {
            // The provider must be registered with DbProviderFactories under this invariant name,
            // or GetFactory throws.
            using (DbConnection conn = DbProviderFactories.GetFactory(Provider).CreateConnection())
            {
                conn.ConnectionString = connectionString;
                conn.Open();
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                // The parameters are unnamed and are added in argument order, so they bind to the
                // "?" placeholders by position.
                foreach (object value in values)
                {
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.Value = value;
                    cmd.Parameters.Add(parameter);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
