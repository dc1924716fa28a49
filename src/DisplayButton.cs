/*
 * Colours the button from a status number. The MCValue setter reduces the incoming value to an
 * int, uses reflection to read the buttonColor property with that number, from 0 to 7, and applies
 * it as the back colour. Values with no matching property leave the colour as it was. The eight
 * colour properties are set in the designer under ChangeColor, and both constructors start from
 * buttonColor0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Zenrolor.Compressor.Entity;
using Zenrolor.Controls.Base;
using System.ComponentModel;
using Zenrolor.Controls.Default;
using ICSharpCode.Core;
using Zenrolor.Compressor.Station;

namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public partial class DisplayButton :Zenrolor.Controls.Default.Button, Zenrolor.Controls.Base.IPurviewControl
    {
        #region control properties
        private List<DesignAction> _clickActionList = new List<DesignAction>();
        private List<DesignAction> _keyDownActionList = new List<DesignAction>();
        private List<DesignAction> _keyUpActionList = new List<DesignAction>();
        /// <summary>
        /// Action lists for click and key events; each setter replaces the whole list.
        /// </summary>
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
        public string MCKey
        {
            get
            {
                return this._mckey;
            }
            set
            {
                this._mckey = value;
            }
        }

        public object MCValue
        {
            get
            {
                return _mcvalue;
            }
            set
            {
                // A null value is ignored entirely, keeping the previous value and colour.
                if (value == null) return;
                // Stored before conversion, so the getter returns the raw value even if the
                // conversion below throws.
                _mcvalue = value;
                int valueInt = GetValue(_mcvalue);
                // Example: a value of 3 or new object[] { 3 } builds buttonColor3, while 9 or -1
                // builds a name no property has. In that case GetProperty returns null and the
                // colour stays.
                string str = "buttonColor" + valueInt.ToString();
                Type type = this.GetType();
                // GetProperty is case-sensitive and searches only public properties, which covers
                // buttonColor0 to buttonColor7.
                PropertyInfo pInfo = type.GetProperty(str);
                if (pInfo != null)
                {
                    // The cast unboxes the value returned by reflection; it matches because every
                    // buttonColor property is declared as Color.
                    Color c = (Color)pInfo.GetValue(this, null);
                    this.BackColor = c;
                }

            }
        }

        /// <summary>
        /// Accepts either an array, using its first element, or a single value: the array cast
        /// throws for a non-array, and the catch converts the object itself. An empty array fails
        /// both ways, and the second exception leaves the setter.
        /// </summary>
        private int GetValue(object ob)
        {
            int value = 0;
            try
            {
                object[] values = (object[]) ob;
                value = Convert.ToInt32(values[0]);
            }
            catch
            {
                value = Convert.ToInt32(ob);
            }
            return value;
        }

        /// <summary>
        /// The colour properties must keep the buttonColor-plus-number naming, since MCValue finds
        /// them by building that string.
        /// </summary>
        [Description("0号颜色"), Category("ChangeColor")]
        public Color buttonColor0 { get; set; }

        [Description("1号颜色"), Category("ChangeColor")]
        public Color buttonColor1 { get; set; }

        [Description("2号颜色"), Category("ChangeColor")]
        public Color buttonColor2 { get; set; }

        [Description("3号颜色"), Category("ChangeColor")]
        public Color buttonColor3 { get; set; }

        [Description("4号颜色"), Category("ChangeColor")]
        public Color buttonColor4 { get; set; }

        [Description("5号颜色"), Category("ChangeColor")]
        public Color buttonColor5 { get; set; }

        [Description("6号颜色"), Category("ChangeColor")]
        public Color buttonColor6 { get; set; }

        [Description("7号颜色"), Category("ChangeColor")]
        public Color buttonColor7 { get; set; }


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

        public DisplayButton()
        {
            InitializeComponent();
            // Nothing before this line assigns buttonColor0, so the button starts with its default
            // value, Color.Empty.
            BackColor = buttonColor0;
        }
        public DisplayButton(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            BackColor = buttonColor0;
        }
    }
}
