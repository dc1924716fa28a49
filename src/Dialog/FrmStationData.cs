/*
 * Shows up to 100 of the newest rows of a station's data table in a read-only grid that fills the
 * dialog. The constructor builds the grid before querying. A stored-procedure call first resolves
 * the station ID to a table name, and a second query then reads that table in descending ID order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;
using Zenrolor.Basic;
using Zenrolor.Codd.Session;

namespace Zenrolor.Gui.Edit.Dialog
{
    /// <summary>
    /// 工位数据查看：显示工位数据表中保存的记录
    /// </summary>
    public class FrmStationData : Form
    {
        private DataGridView dgvData;

        public FrmStationData(string stationID, string stationName)
        {
            InitializeComponent();
            this.Text = "工位数据：" + stationName;
            LoadData(stationID);
        }

        /// <summary>
        /// 按工位配置的数据表读取最近的记录
        /// </summary>
        private void LoadData(string stationID)
        {
            try
            {
                DbHelper dbHelper = DataSourceFactory.Instance.GetDbHelper("DataSource1");
                dbHelper.ClearParameter();
                dbHelper.CommandType = CommandType.Text;
                dbHelper.CommandText = "Exec SP_Pro_getStationInfo @StationID";
                dbHelper.AddParameter("@StationID", stationID);
                DataTable dt = dbHelper.ToDataTable();
                // If no configuration row comes back, the grid stays empty and no message is
                // shown.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                dbHelper.ClearParameter();
                // The table name is spliced into the SQL text because identifiers cannot be passed
                // as parameters; the parameters are cleared first so the previous @StationID is
                // not sent again.
                dbHelper.CommandText = "SELECT TOP 100 * FROM " + dt.Rows[0]["TableName"].ToString() + " ORDER BY ID DESC";
                dgvData.DataSource = dbHelper.ToDataTable();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing TableName column, is logged and leaves the grid
                // empty; the dialog still opens.
                LoggingService.Error("工位数据读取失败" + ex.ToString());
            }
        }

        private void InitializeComponent()
        {
            this.dgvData = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.Dock = DockStyle.Fill;
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            // 
            // FrmStationData
            // 
            this.ClientSize = new Size(800, 400);
            this.Controls.Add(this.dgvData);
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
