// 替身：数据层（Zenrolor.Codd.Session 的 DbHelper）及其 SQL Server 配置库。
// 命令在一个共享的 SQLite 内存库上执行（Mono.Data.Sqlite），库在首次使用时由程序旁的 Configuration.sql 建立。
// 原有的 T-SQL 不改：Exec 存储过程执行库中 sys_procedure 为该过程保存的 SELECT（每条一个结果表），
// SELECT TOP n 改为 LIMIT n，去掉 dbo.。
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Zenrolor.Codd.Session
{
    public class DbHelper
    {
        private static readonly object sync = new object();
        private static SqliteConnection connection;
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public CommandType CommandType { get; set; }

        public string CommandText { get; set; }

        public void ClearParameter()
        {
            parameters.Clear();
        }

        public void AddParameter(string name, object value)
        {
            parameters[name] = value;
        }

        public DataSet ToDataSet()
        {
            DataSet ds = new DataSet();
            lock (sync)
            {
                Match exec = Regex.Match(CommandText, @"^\s*Exec\s+(\w+)", RegexOptions.IgnoreCase);
                if (!exec.Success)
                {
                    Fill(ds, CommandText, parameters);
                    return ds;
                }
                DataSet procedure = new DataSet();
                Dictionary<string, object> name = new Dictionary<string, object>();
                name["@ProcName"] = exec.Groups[1].Value;
                Fill(procedure, "SELECT SqlText FROM sys_procedure WHERE ProcName = @ProcName ORDER BY Seq", name);
                foreach (DataRow row in procedure.Tables[0].Rows)
                {
                    Fill(ds, row[0].ToString(), parameters);
                }
            }
            return ds;
        }

        public DataTable ToDataTable()
        {
            DataSet ds = ToDataSet();
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        public object ToScalar()
        {
            DataTable dt = ToDataTable();
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0][0] : null;
        }

        /// <summary>
        /// 执行一条语句，结果表加入 ds
        /// </summary>
        private static void Fill(DataSet ds, string sql, Dictionary<string, object> values)
        {
            sql = Regex.Replace(sql, @"\bdbo\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            using (SqliteCommand command = new SqliteCommand(sql, Connection))
            {
                foreach (KeyValuePair<string, object> parameter in values)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                DataTable dt = new DataTable("Table" + ds.Tables.Count);
                using (IDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        return;
                    }
                    dt.Load(reader);
                }
                ds.Tables.Add(dt);
            }
        }

        private static SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    connection = new SqliteConnection("Data Source=:memory:");
                    connection.Open();
                    string script = Path.Combine(Path.GetDirectoryName(typeof(DbHelper).Assembly.Location), "Configuration.sql");
                    using (SqliteCommand command = new SqliteCommand(File.ReadAllText(script), connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                return connection;
            }
        }
    }
}
