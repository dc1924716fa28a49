/*
 * Lists the shared alarms held by AlarmControl in three columns: serial number, alarm text and
 * time. It takes no data through binding. A caller drives it through UpdateListView, which
 * rebuilds every row from AlarmControl.Instance.AlarmLIst whenever AlarmChange is set and
 * afterwards resets UpdateFinish. Construction touches AlarmControl.Instance, so the first
 * McListView created also creates the singleton and loads its alarm texts from the config.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using Zenrolor.Controls.Base;
using Zenrolor.Compressor.Entity;

using Zenrolor.Compressor.Station;
using ICSharpCode.Core;


namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(ListView))]
    public partial class McListView : ListView, IPurviewControl
    {
        private string _nextpage;
        private int _nextpagenum;
        private string _textName;
        private object _mcvalue;

        private List<DesignAction> _clickActionList = new List<DesignAction>();
        private List<DesignAction> _keyDownActionList = new List<DesignAction>();
        private List<DesignAction> _keyUpActionList = new List<DesignAction>();
        private bool _mcVisible = true;
        private bool _mcEnabled = true;
        private bool _isValid = true;

        List<int> addBit = new List<int>();
        List<int> reduceBit = new List<int>();

        /// <summary>
        /// Same list object as AlarmControl.Instance.AlarmLIst, taken at construction, so alarms
        /// added to the shared list are visible here without copying.
        /// </summary>
        public List<AlarmInfo> AlarmList = AlarmControl.Instance.AlarmLIst;

        public List<AlarmInfo> InsertAlarm = new List<AlarmInfo>();

        private Dictionary<int, string> AlarmString1 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString2 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString3 = new Dictionary<int, string>();
    


        public McListView()
        {
            InitializeComponent();
            InitColum();
        }

        public McListView(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            InitColum();
        }

        /// <summary>
        /// Clears first so a second call does not add duplicate headers. The column order must
        /// match the sub-item order used in updateListView.
        /// </summary>
        private void InitColum()
        {
            this.Columns.Clear();
            ColumnHeader clhText = new ColumnHeader();
            clhText.Text = "序号";
            clhText.Width = 60;
            clhText.TextAlign = HorizontalAlignment.Center;
            this.Columns.Add(clhText);

            ColumnHeader clhText1 = new ColumnHeader();
            clhText1.Text = "报警信息";
            clhText1.Width = 500;
            clhText1.TextAlign = HorizontalAlignment.Center;

            this.Columns.Add(clhText1);
           

            ColumnHeader clhText3= new ColumnHeader();
            clhText3.Text = "报警时间";
            clhText3.Width = 220;
            clhText3.TextAlign = HorizontalAlignment.Center; 
                this.Columns.Add(clhText3);



        }

        #region 基础属性

        public List<DesignAction> ClickActionList
        {
            get
            {
                return _clickActionList;
            }
            set
            {
                _clickActionList = value;
            }
        }

        public List<DesignAction> KeyDownActionList
        {
            get
            {
                return _keyDownActionList;
            }
            set
            {
                _keyDownActionList = value;
            }
        }

        public List<DesignAction> KeyUpActionList
        {
            get
            {
                return _keyUpActionList;
            }
            set
            {
                _keyUpActionList = value;
            }
        }

        public string MCKey
        {
            get;
            set;
        }

        public string TextName
        {
            get
            {
                return _textName;
            }
            set
            {
                _textName = value;
            }
        }
        #endregion

        #region 数据绑定属性

        /// <summary>
        /// Writes are discarded; alarm data reaches this view only through AlarmControl.
        /// </summary>
        public object MCValue
        {
            get
            {
                return _mcvalue;
            }
            set
            {
                return;
            }
        }
        #endregion

        #region IControl 成员

        public IBaseControl MCRoot
        {
            get
            {
                return null;
            }
            set
            {
                return;
            }
        }

        #endregion

        #region IDesignControl 成员

        [TypeConverter(typeof(DataSourceConverter))]
        [Description("数据连接")]
        [Category("Data")]
        public string MCDataSourceID { get; set; }
        public MCDataSource MCDataSource { get; set; }

        [Description("是否为数据库控件")]
        [Category("Data")]
        public bool IsDbControl { get; set; }

        [Description("初始化SQL")]
        [Category("Data")]
        public string InitDataSource { get; set; }

        [Description("执行SQL")]
        [Category("Data")]
        public string ActionDataSource { get; set; }

        [Description("绑定数据源")]
        [Category("Data")]
        public object BindDataSource { get; set; }

        [Description("操作类型")]
        [Category("Data")]
        public DbOptionTypes DbOptionType { get; set; }

        [Description("是否可见")]
        [Category("Behavior")]
        public bool MCVisible
        {
            get
            {
                return _mcVisible;
            }
            set
            {
                _mcVisible = value;
                // In the designer the control always stays visible, and the stored value only
                // applies at run time; MCEnabled below works the same way.
                if (this.DesignMode)
                {
                    this.Visible = true;
                }
                else
                {
                    this.Visible = _mcVisible;
                }
            }
        }

        [Description("是否可用")]
        [Category("Behavior")]
        public bool MCEnabled
        {
            get
            {
                return _mcEnabled;
            }
            set
            {
                _mcEnabled = value;
                if (this.DesignMode)
                {
                    this.Enabled = true;
                }
                else
                {
                    this.Enabled = _mcEnabled;
                }
            }
        }

        /// <summary>
        /// 是否进行权限控制，默认false
        /// </summary>
        [Description("是否控制权限")]
        [Category("Behavior")]
        public bool MCPurview { get; set; }

        public string NextPage
        {
            get
            {
                return _nextpage;
            }
            set
            {
                _nextpage = value;
            }
        }

        public int NextPageNum
        {
            get
            {
                return _nextpagenum;
            }
            set
            {
                _nextpagenum = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
            }
        }

        #endregion

       
        #region 刷新报警信息的ListView
        /// <summary>
        /// Does not reset AlarmChange, so every call made while it stays true rebuilds the list.
        /// UpdateFinish is set to false whether or not a rebuild happened.
        /// </summary>
        public void UpdateListView()
        {
            if (AlarmControl.Instance.AlarmChange)
            {
                this.updateListView(AlarmControl.Instance.AlarmLIst);
            }
            AlarmControl.Instance.UpdateFinish = false;
        }


        private void updateListView(List<AlarmInfo> AlarmList)
        {

            // Rebuilds every row instead of diffing, so serial numbers always run 1..n in list
            // order. For example, three alarms give rows 1, 2 and 3.
            this.Items.Clear();
            int serialNo = 1;
            foreach (AlarmInfo Alarm in AlarmList)
            {

                ListViewItem lsvitem = new ListViewItem();

                lsvitem.Text = serialNo.ToString();
                lsvitem.SubItems.Add(Alarm.AlarmString);

                // Only hours, minutes and seconds are shown, so alarms from different days with
                // the same clock time look identical.
                lsvitem.SubItems.Add(Alarm.AlarmTime.ToString("HH:mm:ss"));
                this.Items.Add(lsvitem);
                serialNo++;
            }

        }
        #endregion
    }
}
