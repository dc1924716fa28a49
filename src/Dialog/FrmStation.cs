/*
 * A fixed-size dialog for entering a station number and name as text. When it is shown with
 * ShowDialog, OK and Cancel close it through their DialogResult, and Enter and Esc are mapped to
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenrolor.Gui.Edit.Dialog
{
    /// <summary>
    /// 工位选择对话框：填写工位序号和名称
    /// </summary>
    public class FrmStation : Form
    {
        private Label lblStationID;
        private Label lblStationName;
        private TextBox txtStationID;
        private TextBox txtStationName;
        private Button btnOK;
        private Button btnCancel;

        public FrmStation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 工位序号
        /// </summary>
        public string StationID
        {
            // Trimmed, so surrounding spaces are dropped; an empty box gives an empty string.
            get { return txtStationID.Text.Trim(); }
        }

        /// <summary>
        /// 工位名称
        /// </summary>
        public string StationName
        {
            get { return txtStationName.Text.Trim(); }
        }

        private void InitializeComponent()
        {
            this.lblStationID = new Label();
            this.lblStationName = new Label();
            this.txtStationID = new TextBox();
            this.txtStationName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblStationID
            // 
            this.lblStationID.Location = new Point(12, 15);
            this.lblStationID.Size = new Size(70, 20);
            this.lblStationID.Text = "工位序号：";
            // 
            // txtStationID
            // 
            this.txtStationID.Location = new Point(90, 12);
            this.txtStationID.Name = "txtStationID";
            this.txtStationID.Size = new Size(180, 21);
            // 
            // lblStationName
            // 
            this.lblStationName.Location = new Point(12, 45);
            this.lblStationName.Size = new Size(70, 20);
            this.lblStationName.Text = "工位名称：";
            // 
            // txtStationName
            // 
            this.txtStationName.Location = new Point(90, 42);
            this.txtStationName.Name = "txtStationName";
            this.txtStationName.Size = new Size(180, 21);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(114, 78);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(195, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "取消";
            // 
            // FrmStation
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 115);
            this.Controls.Add(this.lblStationID);
            this.Controls.Add(this.txtStationID);
            this.Controls.Add(this.lblStationName);
            this.Controls.Add(this.txtStationName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择工位";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
