/*
 * Implements IStation for a generic station. HandleData inserts a finished work record into the
 * station's table. PrepareWork decides whether work may start by checking the previous station's
 * latest result for the same barcode. Both methods use a configuration-database helper, splice the
 * table name into the SQL and pass values as parameters. Both catch every exception, so a database
 * failure is only logged. PrepareWork's decision is written only to the log; nothing is returned
 * or stored on the station.
 */
using System;
using System.Data;
using ICSharpCode.Core;
using Zenrolor.Basic;
using Zenrolor.Codd.Session;
using Zenrolor.Compressor.Entity;

namespace Zenrolor.Compressor.Station
{
    /// <summary>
    /// 通用工位：保存作业数据，按前工位结果答复作业请求
    /// </summary>
    public class CommonStation : IStation
    {
        /// <summary>
        /// 作业完成的记录存入工位数据表
        /// </summary>
        public void HandleData(StationInfo s)
        {
            try
            {
                DbHelper dbHelper = DataSourceFactory.Instance.GetDbHelper(DataSourceFactory.MCDbType.Configuration);
                dbHelper.ClearParameter();
                dbHelper.CommandType = CommandType.Text;
                // The column and placeholder lists start with the same six fixed fields and grow
                // in step, so each ParaN column lines up with its @ParaN value.
                string columns = "RFIDNo, ProductBarcode, MaterialBarcode, machineID, ProductOkNg, SaveTime";
                string values = "@RFIDNo, @ProductBarcode, @MaterialBarcode, @machineID, @ProductOkNg, @SaveTime";
                dbHelper.AddParameter("@RFIDNo", s.Data.RFIDNo);
                dbHelper.AddParameter("@ProductBarcode", s.Data.ProductBarcode);
                dbHelper.AddParameter("@MaterialBarcode", s.Data.MaterialBarcode);
                dbHelper.AddParameter("@machineID", s.Data.machineID);
                dbHelper.AddParameter("@ProductOkNg", s.Data.ProductOkNg);
                dbHelper.AddParameter("@SaveTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // The names are 1-based and the list is 0-based: three items give Para1 to Para3
                // from SavedataList[0] to [2]. An empty list inserts only the fixed fields.
                for (int i = 1; i <= s.Data.SavedataList.Count; i++)
                {
                    columns += ", Para" + i;
                    values += ", @Para" + i;
                    dbHelper.AddParameter("@Para" + i, s.Data.SavedataList[i - 1].actValue);
                }
                dbHelper.CommandText = "INSERT INTO " + s.TableName + " (" + columns + ") VALUES (" + values + ")";
                // ToScalar runs the INSERT; its return value is ignored.
                dbHelper.ToScalar();
                LoggingService.Info("工位：" + s.StationCode + " 数据已保存，托盘号：" + s.Data.RFIDNo);
            }
            catch (Exception ex)
            {
                LoggingService.Error("工位：" + s.StationCode + " 数据保存失败" + ex.ToString());
            }
        }

        /// <summary>
        /// 作业请求：无前工位可作业，否则前工位同条码最近一条记录为OK才可作业
        /// </summary>
        public void PrepareWork(StationInfo s)
        {
            bool allow = true;
            try
            {
                // A null or empty PreTableName skips the check, so allow stays true.
                if (!string.IsNullOrEmpty(s.PreTableName))
                {
                    DbHelper dbHelper = DataSourceFactory.Instance.GetDbHelper(DataSourceFactory.MCDbType.Configuration);
                    dbHelper.ClearParameter();
                    dbHelper.CommandType = CommandType.Text;
                    dbHelper.CommandText = "SELECT TOP 1 ProductOkNg FROM " + s.PreTableName + " WHERE ProductBarcode = @ProductBarcode ORDER BY ID DESC";
                    dbHelper.AddParameter("@ProductBarcode", s.Data.ProductBarcode);
                    object result = dbHelper.ToScalar();
                    // Work is allowed only when a row exists and its ProductOkNg converts to 1. No
                    // record, or any other value such as 0, blocks it, and a DBNull makes Convert
                    // throw, which the catch below also treats as blocked.
                    allow = result != null && Convert.ToInt32(result) == 1;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup counts as not allowed.
                allow = false;
                LoggingService.Error("工位：" + s.StationCode + " 前工位结果读取失败" + ex.ToString());
            }
            LoggingService.Info("工位：" + s.StationCode + " 条码：" + s.Data.ProductBarcode + (allow ? " 允许作业" : " 禁止作业"));
        }
    }
}
