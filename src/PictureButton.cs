/*
 * Shows one of two designer-set images depending on whether the value from the controller is above
 * zero. The MCValue setter converts the value to an int and picks ImageNew for positive values and
 * ImageOld otherwise; nothing else in the class reacts to the value. The remaining members carry
 * settings the panel framework reads, such as data source, visibility, enabled state and action
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenrolor.Controls.Base;
using System.ComponentModel;
using Zenrolor.Controls.Default;

namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public partial class PictureButton : PLCButton, Zenrolor.Controls.Base.IPurviewControl, IBaseControl
    {
        #region control properties
        /// <summary>
        /// Action lists for click and key events; each setter replaces the whole list.
        /// </summary>
        private List<DesignAction> _clickActionList = new List<DesignAction>();
        private List<DesignAction> _keyDownActionList = new List<DesignAction>();
        private List<DesignAction> _keyUpActionList = new List<DesignAction>();
        public List<DesignAction> ClickActionList
        {
            get { return _clickActionList; }
            set { _clickActionList = value; }
        }

        public List<DesignAction> KeyDownActionList
        {
            get { return _keyDownActionList; }
            set { _keyDownActionList = value; }
        }

        public List<DesignAction> KeyUpActionList
        {
            get { return _keyUpActionList; }
            set { _keyUpActionList = value; }
        }

        #endregion

        #region control base properties
        string _mckey;
        object _mcvalue;
        private int _alarmvalue;
        private string _nextpage;
        private int _nextpagenum;
        private int _writebit;
        public string MCKey
        {
            get
            {
                return _mckey;
            }
            set
            {
                _mckey = value;
            }
        }

        //0为正常，1或多为报警
        public object MCValue
        {
            get
            {
                return this._mcvalue;
            }
            set
            {
                this._mcvalue = value;
                // Convert.ToInt32 turns null into 0, so a missing value shows ImageOld. A value
                // that cannot be converted throws out of the setter and leaves the image
                // unchanged.
                int iValue = Convert.ToInt32(value);
                // Only strictly positive values count, so a negative value also shows ImageOld.
                if (iValue > 0)//报警
                {
                    this.Image = ImageNew;
                }
                else
                {
                    this.Image = ImageOld;
                }
            }
        }

        /// <summary>
        /// Image shown while the value is above zero; if it is left null, an alarm clears the
        /// button's picture instead.
        /// </summary>
        public Image ImageNew { get; set; }

        public Image ImageOld { get;set; }

        public IBaseControl MCRoot
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        ///  获取设置数据连接
        /// </summary>
        [TypeConverter(typeof(DataSourceConverter))]
        [Description("数据连接"), Category("Data")]
        public string MCDataSourceID
        {
            get;
            set;
        }
        /// <summary>
        /// 获取设置数据连接
        /// </summary>
        public MCDataSource MCDataSource
        {
            get;
            set;
        }

        /// <summary>
        /// 获取设置是否为数据库控件
        /// </summary>
        [Description("是否为数据库控件"), Category("Data")]
        public bool IsDbControl
        {
            get;
            set;
        }

        /// <summary>
        /// 获取设置初始化SQL
        /// </summary>
        [Description("初始化SQL"), Category("Data")]
        public string InitDataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 获取设置执行SQL
        /// </summary>
        [Description("执行SQL"), Category("Data")]
        public string ActionDataSource
        {
            get;
            set;
        }

        /// <summary>
        /// 获取设置绑定数据源
        /// </summary>
        [Description("绑定数据源"), Category("Data")]
        public Object BindDataSource
        {
            get;
            set;
        }

        /// <summary>
        /// 获取设置操作类型
        /// </summary>
        [Description("操作类型"), Category("Data")]
        public DbOptionTypes DbOptionType
        {
            get;
            set;
        }
        private bool _mcVisible = true;

        [Description("是否可见"), Category("Behavior")]
        public bool MCVisible
        {
            get { return _mcVisible; }
            // In the designer the control stays visible so it can still be edited; at run time the
            // stored flag is applied.
            set { _mcVisible = value; if (DesignMode) { Visible = true; } else { Visible = _mcVisible; } }
        }
        private bool _mcEnabled = true;
        [Description("是否可用"), Category("Behavior")]
        public bool MCEnabled
        {
            get { return _mcEnabled; }
            // Same rule as MCVisible: always enabled in the designer, stored flag at run time.
            set { _mcEnabled = value; if (DesignMode) { Enabled = true; } else { Enabled = _mcEnabled; } }
        }

        [Description("是否控制权限"), Category("Behavior")]
        public bool MCPurview { get; set; }

        /// <summary>
        /// 报警值
        /// </summary>
        public int Alarmvalue
        {
            get { return _alarmvalue; }
            set { _alarmvalue = value; }
        }

        private bool _isValid = true;
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        #endregion


        public PictureButton()
        {
            InitializeComponent();
            // WriteSelf is set only by this parameterless constructor; the container constructor
            // leaves it at whatever PLCButton gives it.
            WriteSelf = true;
        }
        public PictureButton(IContainer container)
        {
            // Registers the button with the container first, so the container disposes it along
            // with its other components.
            container.Add(this);
            InitializeComponent();
        }
    }
}
