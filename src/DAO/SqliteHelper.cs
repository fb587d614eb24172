/*
 * Provides the SQLite access that every DAO uses. Open builds and opens a connection from the
 * "FileExchange" connection string and, on the first successful call in the process, runs the
 * embedded Schema.sql script on it. Execute, Scalar and Query each build a command with positional
 * parameters through Command and dispose it before returning. The connection belongs to the
 * caller, who must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace VALRELIO.Services.FileExchange.DAO
{
    /// <summary>
    /// DAO共用的SQLite访问，首次打开数据库时建表(Schema.sql)
    /// </summary>
    internal static class SqliteHelper
    {
        /// <summary>
        /// Static, so the schema script runs once per process.
        /// </summary>
        private static bool schemaApplied;

        public static SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["FileExchange"].ConnectionString);
            conn.Open();
            // The schema runs on the connection about to be returned, so the first caller's
            // statement already sees the tables. The flag is set only after the script succeeds,
            // so a failure makes the next Open try again.
            if (!schemaApplied)
            {
                using (StreamReader reader = new StreamReader(typeof(SqliteHelper).Assembly.GetManifestResourceStream("Schema.sql")))
                {
                    // The whole script is passed as a single command text with no parameters.
                    Execute(conn, reader.ReadToEnd());
                }
                schemaApplied = true;
            }
            return conn;
        }

        public static int Execute(SqliteConnection conn, string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(conn, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(SqliteConnection conn, string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(conn, sql, values))
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Every row is read into the list before the reader and command are disposed, so read must
        /// copy out all it needs.
        /// </summary>
        public static List<T> Query<T>(SqliteConnection conn, string sql, Func<IDataRecord, T> read, params object[] values)
        {
            List<T> list = new List<T>();
            using (SqliteCommand cmd = Command(conn, sql, values))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(read(reader));
                }
            }
            return list;
        }

        /// <summary>
        /// Parameters are unnamed and bind in order to the ? marks, so values must follow the order
        /// of those marks.
        /// </summary>
        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            foreach (object value in values)
            {
                cmd.Parameters.Add(new SqliteParameter { Value = value });
            }
            return cmd;
        }
    }
}
