/*
 * Turns an array of 16-bit alarm words from the controller into entries in a shared alarm list,
 * and colours the button by whether any word is nonzero. The MCValue setter drives everything: it
 * compares the incoming words with the words kept from the previous update. For each changed word,
 * ChangebitIndex splits it into set and cleared bit positions, and UpdateAlarmList then removes
 * cleared alarms and adds new ones with texts looked up per unit. The addBit and reduceBit lists
 * are scratch state shared by those two calls, filled and emptied one word at a time. When an
 * update adds any alarm, the button's Click action is executed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenrolor.Controls.Base;
using System.ComponentModel;
using Zenrolor.Controls.Default;
using ICSharpCode.Core;
using Zenrolor.Compressor.Station;
using Zenrolor.Compressor.Entity;
using Zenrolor.Gui.Common;
using Zenrolor.Basic;
using Zenrolor.Codd.Session;
using System.Data;

namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public partial class AlarmButton : Zenrolor.Controls.Default.Button, Zenrolor.Controls.Base.IPurviewControl
    {
        #region control properties
        /// <summary>
        /// Holds the list object that AlarmControl.Instance.AlarmLIst returned when the button was
        /// constructed; the adds and removes below act on that object rather than on a copy.
        /// </summary>
        public List<AlarmInfo> AlarmList = AlarmControl.Instance.AlarmLIst;
        /// <summary>
        /// Holds only the alarms added during the current MCValue update. It is cleared at the
        /// start of each AlarmLists call, and a nonzero count is what marks the update as having a
        /// new alarm.
        /// </summary>
        public List<AlarmInfo> InsertAlarm = new List<AlarmInfo>();

        #region alarm strings
        private Dictionary<int, string> AlarmString1 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString2 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString3 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString4 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString5 = new Dictionary<int, string>();
        private Dictionary<int, string> AlarmString6 = new Dictionary<int, string>();
        #endregion

        #region control action properties
        /// <summary>
        /// Action lists the panel framework reads for click and key events; the setters replace the
        /// whole list.
        /// </summary>
        private List<Zenrolor.Controls.Base.DesignAction> _clickActionList = new List<Zenrolor.Controls.Base.DesignAction>();
        private List<Zenrolor.Controls.Base.DesignAction> _keyDownActionList = new List<Zenrolor.Controls.Base.DesignAction>();
        private List<Zenrolor.Controls.Base.DesignAction> _keyUpActionList = new List<Zenrolor.Controls.Base.DesignAction>();
        public List<Zenrolor.Controls.Base.DesignAction> ClickActionList
        {
            get { return _clickActionList; }
            set { _clickActionList = value; }
        }

        public List<Zenrolor.Controls.Base.DesignAction> KeyDownActionList
        {
            get { return _keyDownActionList; }
            set { _keyDownActionList = value; }
        }

        public List<Zenrolor.Controls.Base.DesignAction> KeyUpActionList
        {
            get { return _keyUpActionList; }
            set { _keyUpActionList = value; }
        }
        #endregion
        #endregion

        #region control base properties
        string _mckey;
        object[] _mcvalue;
        private string _nextpage;
        private int _nextpagenum;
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

        public object MCValue
        {
            get
            {
                return null;
            }
            set
            {
                try
                {
                    // Reset before processing so the Click action runs only for alarms added by
                    // this update, not by an earlier one.
                    newAlarm = false;
                    object[] values;
                    // A value that is not an object[] fails the cast and the update is dropped
                    // with no colour change. A null reference passes the cast, reaches AlarmLists,
                    // which returns false, and so sets OldFillColor.
                    if (!TryObject(value, out values))
                    {
                        return;
                    }
                    // AlarmLists returns true when at least one word is nonzero, so the fill
                    // colour tracks whether any alarm bit is currently set, not whether anything
                    // changed.
                    if (AlarmLists(values))
                    {
                        BackColor = NewFillColor;
                    }
                    else
                    {
                        BackColor = OldFillColor;
                    }
                    AlarmControl.Instance.UpdateFinish = true;
                    // Stored only after AlarmLists has run, because AlarmLists compares every
                    // incoming word against this previous snapshot; storing earlier would make
                    // every word look unchanged.
                    _mcvalue = values;
                    if (newAlarm)
                    {
                        MCEventHandler handler = new MCEventHandler();
                        // Runs the designed Click action without a user click, so whatever is
                        // bound to Click reacts to the new alarm.
                        handler.ExecuteAction(this, null, "Click");
                    }
                }
                catch (Exception e)
                {
                    // Any exception, such as a word that cannot be converted to an int, is logged
                    // and skips the remaining steps, leaving _mcvalue at the previous snapshot.
                    // Words processed before the failure have already changed AlarmList.
                    LoggingService.Debug(e.ToString());
                }
            }
        }
        /// <summary>
        /// Uses a cast rather than as, so a non-array value is reported by catching the cast
        /// exception; a null value passes the cast and returns true with arry null.
        /// </summary>
        private bool TryObject(object value, out object[] arry)
        {
            arry = null;
            try
            {
                arry = (object[])value;
                return true;

            }
            catch
            {
                return false;
            }
        }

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
        public object BindDataSource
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

        private bool _isValid = true;
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        /// <summary>
        /// Walks the words in order. For each word that differs from the stored one, it finds the
        /// changed bits and applies them to the alarm list before moving on, since addBit and
        /// reduceBit hold one word's changes at a time.
        /// </summary>
        private bool AlarmLists(object[] values)
        {
            if (values == null)
            {
                return false;
            }
            InsertAlarm.Clear();
            bool hasAlarm = false;
            // On the first update there is no previous snapshot, so every word is treated as 0 and
            // every set bit becomes a new alarm. The snapshot length is fixed by this first array,
            // so later arrays must not be longer.
            if (_mcvalue == null)
            {
                _mcvalue = new object[values.Length];
                for (int j = 0; j < _mcvalue.Length; j++)
                {
                    _mcvalue[j] = 0;
                }
            }

            for (int i = 0; i < values.Length; i++)
            {
                int newVal = Convert.ToInt32(values[i]);
                int oldVal = Convert.ToInt32(_mcvalue[i]);
                if (newVal != 0)
                {
                    // The flag becomes true when any word is nonzero and is returned as the
                    // result.
                    hasAlarm = true;
                }
                if (newVal != oldVal)
                {
                    AlarmControl.Instance.AlarmChange = true;
                    ChangebitIndex(oldVal, newVal, i);
                    UpdateAlarmList(i);
                    // InsertAlarm is not cleared between words, so once one word adds an alarm,
                    // this branch is taken for every later changed word in the same update.
                    if (InsertAlarm.Count > 0)
                    {
                        newAlarm = true;
                        AlarmSave();
                    }
                }
            }
            return hasAlarm;
        }

        #region alarm bits
        private List<int> addBit = new List<int>();
        private List<int> reduceBit = new List<int>();
        /// <summary>
        /// Example: word 5 changing from 0 to 5 gives offset (5 % 4) * 16 = 16 and binary
        /// 0000000000000101. Bits m = 0 and m = 2 differ, so 16 and 18 go into addBit; a bit going
        /// from 1 to 0 goes into reduceBit instead.
        /// </summary>
        private void ChangebitIndex(int oldValue, int newValue, int wordindex)
        {
            int startIndex = wordStartIndex(wordindex);
            string oldString = intTo16bit(oldValue);
            string newString = intTo16bit(newValue);
            for (int m = 0; m < 16; m++)
            {
                // Position 15 - m reads the string from its right end, so m counts bits from the
                // least significant. This relies on a 16-character string, which holds for values
                // 0 to 65535.
                int oldbit = Convert.ToInt16(oldString.Substring(15 - m, 1));
                int newbit = Convert.ToInt16(newString.Substring(15 - m, 1));
                if (newbit != oldbit)
                {
                    if (newbit == 0)
                    {
                        reduceBit.Add(startIndex + m);
                    }
                    else
                    {
                        addBit.Add(startIndex + m);
                    }
                }
            }


        }

        /// <summary>
        /// Removes cleared alarms before adding set ones, matching entries by unit and by bit index
        /// within the unit.
        /// </summary>
        private void UpdateAlarmList(int wordid)
        {
            try
            {
                int unitid = UnitID(wordid);
                //先删除恢复正常的
                foreach (int re in reduceBit)
                {
                    AlarmInfo deleAi = AlarmList.Find(
                        delegate(AlarmInfo d) { return d.AlarmUnit == unitid && d.AlarmIndex == re; });
                    if (deleAi != null)
                    {
                        AlarmList.Remove(deleAi);

                    }
                }
                Dictionary<int, string> indexStringList=GetList(unitid);
                //添加产生的报警
                foreach (int addbit in addBit)
                {
                    AlarmInfo ai = new AlarmInfo();
                    ai.AlarmUnit = unitid;
                    ai.AlarmTime = DateTime.Now;
                    ai.AlarmIndex = addbit;
                    // The dictionary indexer throws when the bit has no text, and GetList returns
                    // null for units outside 1 to 6. Either case ends the loop through the silent
                    // catch, so the remaining set bits of this word are not added.
                    ai.AlarmString = indexStringList[addbit];
                    AlarmList.Add(ai);
                    InsertAlarm.Add(ai);
                }
            }
            catch
            {

            }
            finally
            {
                // Runs whether or not an exception occurred, so the next word always starts with
                // empty bit lists.
                reduceBit.Clear();
                addBit.Clear();
            }
            
        }

        /// <summary>
        /// Picks the alarm text table for a 1-based unit number from the AlarmControl singleton;
        /// units outside 1 to 6 get null.
        /// </summary>
        private Dictionary<int, string> GetList(int unitID)
        {
            switch (unitID)
            {
                case 1:
                    return AlarmControl.Instance.AlarmString1;
                case 2:
                    return AlarmControl.Instance.AlarmString2;
                case 3:
                    return AlarmControl.Instance.AlarmString3;
                case 4:
                    return AlarmControl.Instance.AlarmString4;
                case 5:
                    return AlarmControl.Instance.AlarmString5;
                case 6:
                    return AlarmControl.Instance.AlarmString6;
            }
            return null;
        }
        /// <summary>
        /// Each unit spans four consecutive words, that is 64 alarm bits, indexed 0 to 63 within
        /// the unit.
        /// </summary>
        private const int UnitLengh = 4;
        private bool newAlarm;
        /// <summary>
        /// Words 0 to 3 map to unit 1 and words 4 to 7 to unit 2; for example word 9 gives 9 / 4 +
        /// 1 = 3.
        /// </summary>
        private int UnitID(int wordIndex)
        {
            return wordIndex / UnitLengh + 1;
        }
        /// <summary>
        /// Gives the offset of a word's first bit within its unit: word 9 gives 9 % 4 = 1, so its
        /// bits are 16 to 31.
        /// </summary>
        private int wordStartIndex(int wordIndex)
        {
            return wordIndex % UnitLengh * 16;
        }

        /// <summary>
        /// 本次更新中已记录的报警，后面的字再调用时不重复记录
        /// </summary>
        private List<AlarmInfo> savedAlarm = new List<AlarmInfo>();

        /// <summary>
        /// 把本次更新新增的报警记入配置库的报警记录表
        /// </summary>
        private void AlarmSave()
        {
            savedAlarm.RemoveAll(delegate(AlarmInfo a) { return !InsertAlarm.Contains(a); });
            try
            {
                DbHelper dbHelper = DataSourceFactory.Instance.GetDbHelper(DataSourceFactory.MCDbType.Configuration);
                foreach (AlarmInfo ai in InsertAlarm)
                {
                    if (savedAlarm.Contains(ai))
                    {
                        continue;
                    }
                    dbHelper.ClearParameter();
                    dbHelper.CommandType = CommandType.Text;
                    dbHelper.CommandText = "INSERT INTO T_AlarmRecord (AlarmUnit, AlarmIndex, AlarmString, AlarmTime) VALUES (@AlarmUnit, @AlarmIndex, @AlarmString, @AlarmTime)";
                    dbHelper.AddParameter("@AlarmUnit", ai.AlarmUnit);
                    dbHelper.AddParameter("@AlarmIndex", ai.AlarmIndex);
                    dbHelper.AddParameter("@AlarmString", ai.AlarmString);
                    dbHelper.AddParameter("@AlarmTime", ai.AlarmTime);
                    dbHelper.ToScalar();
                    savedAlarm.Add(ai);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("报警记录保存失败" + ex.ToString());
            }
        }

        /// <summary>
        /// Convert.ToString with base 2 drops leading zeros, so padding to 16 lets ChangebitIndex
        /// read every bit position.
        /// </summary>
        private string intTo16bit(int data)
        {
            return Convert.ToString(data, 2).PadLeft(16, '0');
        }
        #endregion




        #endregion
        public AlarmButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds the button to the given container first, so the container disposes it along with
        /// its other components.
        /// </summary>
        public AlarmButton(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }


    }
}
