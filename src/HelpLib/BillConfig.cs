/*
 * Holds the bill database's provider name and connection string plus a customer name field, loaded
 * from appSettings into one shared instance on first use.
 */
using System.Configuration;

namespace BillTemplateTools.HelpLib
{
    /// <summary>
    /// 单据的配置，从应用程序配置文件的 appSettings 读取一次。
    /// </summary>
    public class BillConfig
    {
        private static BillConfig currentConfig;
        /// <summary>
        /// 当前配置。
        /// </summary>
        public static BillConfig CurrentConfig
        {
            get
            {
                // Filled on the first read only, and a missing key leaves its property null. The
                // setters change the shared instance for every later reader, as the tests do with
                // ConnectionString.
                if (currentConfig == null)
                {
                    currentConfig = new BillConfig();
                    currentConfig.customerNameField = ConfigurationManager.AppSettings["CustomerNameField"];
                    currentConfig.dataProvider = ConfigurationManager.AppSettings["DataProvider"];
                    currentConfig.connectionString = ConfigurationManager.AppSettings["ConnectionString"];
                }
                return currentConfig;
            }
        }

        private string customerNameField;
        /// <summary>
        /// 客户名称的域名。
        /// </summary>
        public string CustomerNameField
        {
            get { return customerNameField; }
            set { customerNameField = value; }
        }

        /// <summary>
        /// Execute passes this to DbProviderFactories.GetFactory, so it has to name a registered
        /// provider.
        /// </summary>
        private string dataProvider;
        /// <summary>
        /// 单据数据库的数据提供程序（DbProviderFactories 的名称）。
        /// </summary>
        public string DataProvider
        {
            get { return dataProvider; }
            set { dataProvider = value; }
        }

        private string connectionString;
        /// <summary>
        /// 单据数据库的连接字符串。
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
    }
}
