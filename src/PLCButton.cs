/*
 * A Windows Forms button that takes a value read from a controller and recolours itself against an
 * alarm limit. Assigning MCValue converts the value to an integer and compares it with Alarmvalue.
 * At or above the limit the button switches to the alarm fill colour and, if AutoAction is set,
 * asks an MCEventHandler to run its "Click" action once. The ActionDown flag keeps that action
 * from repeating until the value drops back below the limit. The other properties only hold
 * designer settings for data binding, permissions and controller writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenrolor.Controls.Base;
using PLCManager;
using Zenrolor.Gui.Common;
using Zenrolor.Controls.Default;
namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class PLCButton : Zenrolor.Controls.Default.Button, IPurviewControl, IBaseControl
    {
        #region IBaseControl
        /// <summary>
        /// These lists start empty, but their setters replace the whole list, so a caller can leave
        /// one null.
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

        private object _mcvalue;
        public String MCKey { get; set; }

        /// <summary>
        /// Convert.ToInt32 turns a null value into 0, rounds fractions to the nearest even integer,
        /// and throws on text that is not a number. So 49.5 becomes 50 and reaches a limit of 50.
        /// </summary>
        public object MCValue
        {
            get
            { return _mcvalue; }
            set
            {
                _mcvalue = value;
                if (Convert.ToInt32(value) >= _alarmvalue)
                {
                    BackColor = NewFillColor;
                    // ActionDown latches after the first automatic click and is cleared only when
                    // the value falls below the limit. With a limit of 50, the values 60, 70, 40,
                    // 55 fire at 60, skip 70, reset at 40 and fire again at 55.
                    if (ActionDown == false && this.AutoAction)
                    {
                        // A new handler is made for each trigger, with this button as the sender
                        // and no event arguments.
                        MCEventHandler events = new MCEventHandler();
                        events.ExecuteAction(this, null, "Click");
                        ActionDown = true;
                    }
                }
                else
                {
                    // Below the limit the button returns to the normal fill colour and the latch
                    // is cleared, even when auto action is off.
                    BackColor = OldFillColor;
                    ActionDown = false;
                }
            }
        }

        public IBaseControl MCRoot
        {
            // The getter always returns null, and the setter discards what it is given.
            get
            {
                return null;
            }
            set
            {

            }
        }
        [TypeConverter(typeof(DataSourceConverter))]
        [System.ComponentModel.Description("数据连接"), System.ComponentModel.Category("Data")]
        public string MCDataSourceID { get; set; }

        public MCDataSource MCDataSource { get; set; }
        #region IDBControl

        [System.ComponentModel.Description("是否为数据库控件"), System.ComponentModel.Category("Data")]
        public bool IsDbControl { get; set; }

        [System.ComponentModel.Description("初始化SQL"), System.ComponentModel.Category("Data")]
        public string InitDataSource { get; set; }

        [System.ComponentModel.Description("执行SQL"), System.ComponentModel.Category("Data")]
        public string ActionDataSource { get; set; }

        [System.ComponentModel.Description("绑定数据源"), System.ComponentModel.Category("Data")]
        public object BindDataSource { get; set; }

        [System.ComponentModel.Description("操作类型"), System.ComponentModel.Category("Data")]
        public DbOptionTypes DbOptionType { get; set; }
        #endregion

        #region IPurviewControl
        private bool _mcVisible = true;
        [System.ComponentModel.Description("是否可见"), System.ComponentModel.Category("Behavior")]
        public bool MCVisible
        {
            get { return _mcVisible; }
            set
            {
                _mcVisible = value;
                // In design mode the control is always shown so it can still be edited. The stored
                // flag is kept, but Visible follows it only at run time.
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

        private bool _mcEnabled = true;
        [System.ComponentModel.Description("是否可用"), System.ComponentModel.Category("Behavior")]
        public bool MCEnabled
        {
            get { return _mcEnabled; }
            set
            {
                _mcEnabled = value;
                // Enabled works the same way as MCVisible: it is forced on in the designer and
                // follows the stored flag at run time.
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

        [System.ComponentModel.Description("是否控制权限"), System.ComponentModel.Category("Behavior")]
        public bool MCPurview { get; set; }
        #endregion

        #region PLC类

        /// <summary>
        /// Until a limit is set this is 0, so any value that converts to zero or more puts the
        /// button in alarm.
        /// </summary>
        private int _alarmvalue;
        [System.ComponentModel.Description("报警界限"), System.ComponentModel.Category("PLC")]
        public int Alarmvalue
        {
            get { return _alarmvalue; }
            set { _alarmvalue = value; }
        }

        [System.ComponentModel.Description("是否写入自身"), System.ComponentModel.Category("PLC")]
        public bool WriteSelf { get; set; }   //是否写入自身
        [System.ComponentModel.Description("写入地址"), System.ComponentModel.Category("PLC")]
        public string WriteAdress { get; set; }  //写入地址
        [System.ComponentModel.Description("是否按位写入"), System.ComponentModel.Category("PLC")]
        public bool WriteBybit { get; set; }
        private int _writebit;
        [System.ComponentModel.Description("写入位"), System.ComponentModel.Category("PLC")]
        public int writebit
        {
            get { return _writebit; }
            // Values above 16 are stored as 0 (17 becomes 0, 16 stays 16). Negative values are
            // stored unchanged.
            set { if (value > 16) _writebit = 0; else _writebit = value; }
        }
        [System.ComponentModel.Description("该按钮对应按钮的响应地址"), System.ComponentModel.Category("PLC")]
        public string DisplayName { get; set; }
        [System.ComponentModel.Description("字其他位清零"), System.ComponentModel.Category("PLC")]
        public bool Clear { get; set; }
        /// <summary>
        /// Nothing in this class reads or changes this flag. It defaults to true.
        /// </summary>
        private bool _isValid = true;
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }
        [System.ComponentModel.Description("自动执行事件"), System.ComponentModel.Category("PLC")]
        public bool AutoAction { get; set; }
        #endregion
        #endregion
        /// <summary>
        /// Only this constructor turns on WriteSelf and Clear. A button built through the container
        /// constructor keeps both false, and AutoAction is false in either case.
        /// </summary>
        public PLCButton()
        {
            InitializeComponent();
            WriteSelf = true;
            Clear = true;
            AutoAction = false;
        }
        public PLCButton(System.ComponentModel.IContainer container)
        {
            // Adding the button to the container ties its lifetime to that container.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Set only by the MCValue setter.
        /// </summary>
        bool ActionDown = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the private components container is released here. The base class handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
