// 替身：数据层（Zenrolor.Basic 的 DataSourceFactory）。SQL Server 配置库不可得，所有数据源都指向 DbHelper 的 SQLite 库。
using Zenrolor.Codd.Session;

namespace Zenrolor.Basic
{
    public class DataSourceFactory
    {
        public enum MCDbType
        {
            Configuration
        }

        private static readonly DataSourceFactory _instance = new DataSourceFactory();

        public static DataSourceFactory Instance
        {
            get { return _instance; }
        }

        public DbHelper GetDbHelper(MCDbType dbType)
        {
            return new DbHelper();
        }

        public DbHelper GetDbHelper(string dataSourceID)
        {
            return new DbHelper();
        }
    }
}
