/*
 * Shows one machine as a read-only multiline text box and turns the PLC word arrays bound to it
 * into station records. MCValue feeds state and count into the displayed text. StationOne and
 * StationTwo each parse their array with ParaFormart into Machine's station Data and then call
 * OnRerefreshData. For every station whose record is marked complete, OnRerefreshData clears the
 * mark, writes 1.0 back to that station's PLC address and queues the record for SaveStationdata on
 * the thread pool. SaveStationdata creates a handler named by the station type from the station
 * assembly and passes it the record. Machine is loaded lazily from the configuration database
 * using MCMachine, so MCMachine must be set before station data arrives.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using Zenrolor.Controls.Base;
using Zenrolor.Compressor.Entity;
using Zenrolor.Codd.Session;

using Zenrolor.Compressor.Station;
using System.IO;
using System.Data;
using System.Reflection;
using ICSharpCode.Core;
using System.Threading;


namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof(TextBox))]
    public partial class MachineButton : Zenrolor.Controls.Default.TextBox, IPurviewControl
    {
        /// <summary>
        /// Raised at the end of OnRerefreshData with the MachineInfo as sender and null event args,
        /// after any finished records have been queued for saving.
        /// </summary>
        public event EventHandler ReshreshStationData;
        private object _mcvalue;

        private List<DesignAction> _clickActionList = new List<DesignAction>();
        private List<DesignAction> _keyDownActionList = new List<DesignAction>();
        private List<DesignAction> _keyUpActionList = new List<DesignAction>();
        private bool _mcVisible = true;
        private bool _mcEnabled = true;
        private bool _isValid = true;
        /// <summary>
        /// Counts StationOne reads; each accepted or rejected non-null value increments it and
        /// prints it to the console.
        /// </summary>
        private int time = 0;
        /// <summary>
        /// Last arrays accepted by the station setters, only handed back by the getters; the parsed
        /// form lives in Machine.StationOne.Data and Machine.StationTwo.Data.
        /// </summary>
        private object _stationone = null;
        private object _stationtwo = null;




        private string _machinename = "";
        private string _state = "";
        private string _productCount = "";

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

        public string MCMachine
        {
            get;
            set;
        }

        /// <summary>
        /// 机器信息
        /// </summary>
        public MachineInfo Machine
        {
            // Queries the database on first use. machine stays null, and every later access
            // queries again, only when MCMachine is empty, no DbHelper is returned, or the query
            // throws before GetInfoName runs.
            get
            {
                if (machine == null)
                {
                    InitMachineInfo();
                }
                return machine;
            }
        }


        private MachineInfo machine;

        #endregion

        #region 数据绑定属性
        /// <summary>
        /// 设备key
        /// </summary>
        public object MCValue
        {
            get
            {
                return _mcvalue;
            }
            set
            {
                // Null and values that cannot be cast to object[] are ignored and leave both the
                // stored value and the text as they were. An accepted array has its state read
                // from entries 0–1 and its count from entries 2–3 before the text is rebuilt.
                if (value == null)
                {
                    return;
                }

                object[] values;
                if (TryObject(value, out values))
                {
                    _mcvalue = value;

                    DataFormat(values);
                    SetText();
                }
                else
                {
                    return;
                }
            }
        }

        #endregion

        #region 控件方法
        public MachineButton()
        {
            InitializeComponent();
            this.ReadOnly = true;
            this.Multiline = true;

            this.Size = new Size(150, 150);
            this.BackColor = Color.LightCyan;


            SetDefautText();

        }

        /// <summary>
        /// Only registers with the container. The read-only, multiline, size, colour and
        /// default-text setup of the parameterless constructor is not applied here.
        /// </summary>
        public MachineButton(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        private void InitMachineInfo()
        {
            if (string.IsNullOrEmpty(MCMachine))
            {
                return;
            }
            // Runs SP_Pro_getMachine with MCMachine as @MachineID. GetInfoName then takes the
            // machine from the first result table and up to two stations from the second.
            DbHelper dbHelper = Zenrolor.Basic.DataSourceFactory.Instance.GetDbHelper(Zenrolor.Basic.DataSourceFactory.MCDbType.Configuration);

            try
            {
                if (dbHelper == null)
                {
                    return;
                }
                dbHelper.ClearParameter();
                dbHelper.CommandType = CommandType.Text;
                dbHelper.CommandText = "";

                string orderSql = @"Exec SP_Pro_getMachine @MachineID";
                dbHelper.AddParameter("@MachineID", MCMachine);
                dbHelper.CommandText = orderSql;
                DataSet resultDataSet = dbHelper.ToDataSet();

                GetInfoName(resultDataSet);
            }
            catch (Exception ex)
            {
                LoggingService.Error("网络服务器请求失败" + ex.ToString());
            }

        }
        private void GetInfoName(DataSet ds)
        {
            // machine is assigned before anything is read. Even an empty or failing result
            // therefore leaves a non-null MachineInfo, and the Machine getter will not query
            // again.
            machine = new MachineInfo();
            try
            {
                DataTable dt_MachineTabl = ds.Tables[0];

                if (dt_MachineTabl != null && dt_MachineTabl.Rows.Count > 0)
                {
                    machine.MachineID = dt_MachineTabl.Rows[0]["ID"].ToString();
                    machine.MachineName = dt_MachineTabl.Rows[0]["machinename"].ToString();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("机台信息获取错误：" + ex.ToString());
            }

            // Read outside the try blocks below. If the result has no second table, the exception
            // goes to InitMachineInfo's catch and is logged there, with the machine fields already
            // filled.
            DataTable dt_StationTabl = ds.Tables[1];

            // Each station has its own try, so a bad first station row does not stop the second
            // from being read, and a bad second row leaves the first intact.
            try
            {
                if (dt_StationTabl != null && dt_StationTabl.Rows.Count > 0)
                {
                    machine.StationOne.stationID = dt_StationTabl.Rows[0]["StationID"].ToString();
                    machine.StationOne.StationName = dt_StationTabl.Rows[0]["StationName"].ToString();
                    machine.StationOne.TableName = dt_StationTabl.Rows[0]["TableName"].ToString();
                    machine.StationOne.ParaCount = Convert.ToInt32(dt_StationTabl.Rows[0]["paraCount"]);
                    machine.StationOne.StationType = dt_StationTabl.Rows[0]["Type_Class"].ToString();
                    machine.StationOne.PLCName = dt_StationTabl.Rows[0]["PLCName"].ToString();
                    machine.StationOne.PLCBlock = Convert.ToInt32(dt_StationTabl.Rows[0]["PLCBlock"]);
                    // Any IsNGStation above 0 counts as true; 0 or a negative value is false.
                    machine.StationOne.NGTakeStation = Convert.ToInt32(dt_StationTabl.Rows[0]["IsNGStation"]) > 0 ? true : false;
                }
            }
            catch (Exception ex) { LoggingService.Error("工位参数获取错误：" + ex.ToString()); }

            try
            {
                if (dt_StationTabl != null && dt_StationTabl.Rows.Count > 1)
                {
                    machine.StationTwo.stationID = dt_StationTabl.Rows[1]["StationID"].ToString();
                    machine.StationTwo.StationName = dt_StationTabl.Rows[1]["StationName"].ToString();
                    machine.StationTwo.TableName = dt_StationTabl.Rows[1]["TableName"].ToString();
                    machine.StationTwo.ParaCount = Convert.ToInt32(dt_StationTabl.Rows[1]["paraCount"]);
                    machine.StationTwo.StationType = dt_StationTabl.Rows[1]["Type_Class"].ToString();
                    machine.StationTwo.PLCName = dt_StationTabl.Rows[1]["PLCName"].ToString();
                    machine.StationTwo.PLCBlock = Convert.ToInt32(dt_StationTabl.Rows[1]["PLCBlock"]);
                    machine.StationTwo.NGTakeStation = Convert.ToInt32(dt_StationTabl.Rows[1]["IsNGStation"]) > 0 ? true : false;
                }
            }
            catch (Exception ex) { LoggingService.Error("工位参数获取错误：" + ex.ToString()); }

        }


        /// <summary>
        /// Checks both stations, whichever setter called it. The flag is cleared before queuing so
        /// that a call from the other station's setter, made before this station has new data, does
        /// not queue the same record twice. Per the flag rule in ParaFormart, the PLC write of 1.0
        /// is what stops the next read from marking the record complete again.
        /// </summary>
        public void OnRerefreshData()
        {
            if (machine.StationOne.Data.NewFlag)
            {
                machine.StationOne.Data.NewFlag = false;
                ResetPLCState(StationOneAdrress);
                ThreadPool.QueueUserWorkItem(SaveStationdata, machine.StationOne.Copy());
            }
            if (machine.StationTwo.Data.NewFlag)
            {
                machine.StationTwo.Data.NewFlag = false;
                ResetPLCState(StationTwoAddress);
                ThreadPool.QueueUserWorkItem(SaveStationdata, machine.StationTwo.Copy());
            }

            if (ReshreshStationData != null)
            {
                this.ReshreshStationData(machine, null);
            }


        }
        /// <summary>
        /// 工位数据更新重置PLc
        /// </summary>
        /// <param name="EquipKey"></param>
        private void ResetPLCState(string EquipKey)
        {
            // floatToObject(1) yields {0u, 16256}, the two words that convertTofloat turns back
            // into 1.0f.
            Object[] obj = floatToObject(1);
            PLCManager.PlcData.Instance.PlcWriteByEquipKey(EquipKey, 4, obj); //重置为1.0



        }
        #endregion

        /// <summary>
        /// Runs on a thread-pool thread. StationType "X" resolves to the class
        /// Zenrolor.Compressor.Station.X. A type that cannot be found is logged at debug level, and
        /// the record is not handed on.
        /// </summary>
        public void SaveStationdata(object o)
        {
            StationInfo station = o as StationInfo;
            if (station == null)
            {
                return;
            }
            string className = station.StationType;
            IStation handler = ReflectClass(className);
            if (handler == null)
            {
                LoggingService.Debug("工位类型不存在" + className + "  工位：" + station.StationName);
                return;
            }
            handler.HandleData(station);
        }

     

        #region 新件屬性
        public stationPara station1para { get; set; }

        public object StationOne
        {
            get
            {
                return _stationone;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                Console.WriteLine("读取第" + time.ToString()+"次   时间："+DateTime.Now.ToString());
                time++;
                object[] values;
                // Machine is checked after the cast, so the first valid array can trigger the
                // database lookup here. If there is still no machine, the array is not stored and
                // nothing is refreshed.
                if (TryObject(value, out values) && Machine != null)
                {
                    _stationone = value;

                   
                    // ParaCount from the station row decides how many parameter blocks ParaFormart
                    // reads; a count larger than the array supports yields -1 values rather than
                    // an exception.
                    Machine.StationOne.Data = ParaFormart(values, Machine.StationOne.ParaCount);
                    OnRerefreshData();
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 工位1的数据Key
        /// </summary>
        public string StationOneAdrress { get; set; }

        /// <summary>
        /// 工位2的数据地址
        /// </summary>
        public string StationTwoAddress { get; set; }
        public stationPara station2para { get; set; }

        public object StationTwo
        {
            get
            {
                return _stationtwo;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                object[] values;
                if (TryObject(value, out values) && Machine != null)
                {
                    _stationtwo = value;

                    Machine.StationTwo.Data = ParaFormart(values, Machine.StationTwo.ParaCount);
                    OnRerefreshData();

                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Each float spans two entries, so offsets step by 2. State is at 0, data at 2, the
        /// completion flag at 4, OK/NG at 6, RFID at 8, date at 10–13, barcode at 14–103, and
        /// parameter blocks start at 104. RFID, date and barcode are not taken from obj, but their
        /// offsets still advance so that the blocks stay aligned.
        /// </summary>
        public stationPara ParaFormart(Object[] obj, int paraCount)
        {
            stationPara s = new stationPara();

            int headindex = 0;

            int state = ConvertToInt(obj, headindex);
            s.state = stateString(state);

            headindex = headindex + 2;

            s.data = ConvertToString(obj, headindex);

            headindex = headindex + 2;

            //作业完成标志：2为完成，上传后PLC重置为1
            s.NewFlag = ConvertToInt(obj, headindex) == 2;
            headindex = headindex + 2;

            s.ProductOkNg = ConvertToInt(obj, headindex);

            headindex = headindex + 2;

            s.RFIDNo = "123456789012345678901234";
            headindex = headindex + 2;


            s.productDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            headindex = headindex + 4;

            s.ProductBarcode =
                  "44555666777888999000"; 
            headindex = headindex + 90;

            //数据项
            for (int i = 0; i < paraCount; i++)
            {
                // Block i starts at 104 + 10·i, with value, max, min, result and remark at +0, +2,
                // +4, +6 and +8. For example, paraCount 3 reads entries 104 to 133, so obj needs
                // 134 entries; any missing float comes out as "-1.00" or -1.
                dataUnite para = new dataUnite();
                para.actValue = ConvertToString(obj, headindex);
                para.MaxValue = ConvertToString(obj, headindex + 2);
                para.MinValue = ConvertToString(obj, headindex + 4);
                para.result = ConvertToInt(obj, headindex + 6);
                para.Remark = ConvertToString(obj, headindex + 8);
                headindex = headindex + 10;
                s.SavedataList.Add(para);

            }
            return s;
        }

        /// <summary>
        /// 数组索引四舍五入,数据类型转换
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        string ConvertToString(Object[] obj, int index)
        {
            // Always two decimals, e.g. 3.14159 becomes "3.14" and the error value -1 becomes
            // "-1.00".
            return convertTofloat(obj, index).ToString("F2");
        }

        /// <summary>
        /// 数组索引四舍五入,转换成对象int
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        int ConvertToInt(Object[] obj, int index)
        {
            try
            {
               // Convert.ToInt32 rounds to the nearest integer, with ties going to even: 2.5 gives
               // 2 and 3.5 gives 4. NaN or a value outside the int range throws and is returned as
               // 0.
               return Convert.ToInt32(convertTofloat(obj, index));
            }
            catch
            {

                return 0;
            }
           
        }



        /// <summary>
        /// Maps the PLC state code to stop, manual or auto labels; every other code, including the
        /// -1 that comes from a short array, shows as unknown.
        /// </summary>
        string stateString(int state)
        {
            switch (state)
            {
                case 0:
                    return "停止";

                case 1:
                    return "手动";

                case 2:
                    return "自动";

                default:
                    return "未知";

            }
        }


        public void DataFormat(Object[] obj)
        {

            int state = ConvertToInt(obj, 0);
            State = stateString(state);

            // Rounded like ConvertToInt, but without its catch, so a NaN or out-of-range count
            // throws to the MCValue setter.
            productCount = Convert.ToInt32(convertTofloat(obj, 2)).ToString();

        }

        /// <summary>
        /// Takes the first element when ob is an object array; otherwise, or when that conversion
        /// fails, converts ob itself, which can throw.
        /// </summary>
        private int GetValue(object ob)
        {
            int value = 0;
            try
            {
                Object[] obj = (object[])ob;
                value = Convert.ToInt32(obj[0]);
            }
            catch
            {
                value = Convert.ToInt32(ob);
            }
            return value;
        }

        #region 工位数据字段
        public string MachineName
        {
            get
            {
                return _machinename;
            }
            set
            {
                _machinename = value;
            }
        }


        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value; ;
            }
        }

        public string productCount
        {
            get
            {
                return _productCount;
            }
            set
            {
                _productCount = value; ;
            }
        }

        /// <summary>
        /// Builds three lines: machine name, state and count. If Machine is null the name access
        /// throws, and the empty catch leaves the previous text on screen.
        /// </summary>
        public void SetText()
        {
            try
            {
                string mcValue = "机台名称：" + Machine.MachineName + "\r\n";

                mcValue = mcValue + "机台状态：" + State + "\r\n";
                mcValue = mcValue + "生产数量：" + productCount;

                this.Text = mcValue;
            }
            catch { }
        }

        /// <summary>
        /// Placeholder text shown from the parameterless constructor until MCValue first delivers
        /// data.
        /// </summary>
        private void SetDefautText()
        {
            string mcValue = "工位名称：\r\n";

            mcValue = mcValue + "工位状态：未知\r\n";
            mcValue = mcValue + "生产数量：0";

            this.Text = mcValue;
        }

        #endregion

        #endregion


        #region IControl 成员

        /// <summary>
        /// Has no root: reads are always null and writes are ignored.
        /// </summary>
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
                // In the designer the control always stays visible so it can be laid out, and the
                // stored value only takes effect at run time; MCEnabled below works the same way.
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
        #region 数据转换


        /// <summary>
        /// Takes the low two bytes of each entry (little-endian, as on x86): the first entry
        /// becomes bytes 0–1 and the second bytes 2–3 of an IEEE single. For example, {0, 16256}
        /// gives bytes 00 00 80 3F, which is 1.0f. A missing index or a non-numeric entry returns
        /// -1.
        /// </summary>
        private float convertTofloat(Object[] buff, int startIndex)
        {
            try
            {
                int lhigh = Convert.ToInt32(buff[startIndex]);
                int lowh = Convert.ToInt32(buff[startIndex + 1]);
                byte[] h = BitConverter.GetBytes(lhigh);
                byte[] l = BitConverter.GetBytes(lowh);
                byte[] c = new byte[4];
                //前两字节拼接
                for (int i = 0; i < 2; i++)
                {
                    c[i] = h[i];
                }
                for (int i = 0; i < 2; i++)
                {
                    c[i + 2] = l[i];
                }
                return BitConverter.ToSingle(c, 0);
            }
            catch
            {
                return -1f;
            }
        }

        /// <summary>
        /// 将浮点数转化为object[]
        /// </summary>
        /// <param name="ff"></param>
        /// <returns></returns>
        public Object[] floatToObject(float ff)
        {
            // Inverse of convertTofloat: bytes 0–1 of the float go into the first word and bytes
            // 2–3 into the second. For example, 1.0f (00 00 80 3F) gives {0u, 16256}.
            byte sign = 0x00;
            //判断正负
            if (ff < 0)
            {
                sign = 0x80;
                ff = ff * -1;
            }
            byte[] b = BitConverter.GetBytes(ff);
            byte[] high = new byte[4];
            high[0] = b[0];
            high[1] = b[1];
            high[2] = 0x00;
            high[3] = 0x00;
            byte[] low = new byte[4];
            low[0] = b[2];
            low[1] = b[3];
            low[2] = 0x00;
            low[3] = 0x00;

            // Negative input was made positive above. Adding 0x80 to the top byte restores the
            // IEEE sign bit, so -1.0f ends up with a top byte of 0xBF.
            low[1] = (byte)(low[1] + sign);
            UInt32 tt = BitConverter.ToUInt32(high, 0);
            // Read as a signed 16-bit value, so a set sign bit makes the second word negative:
            // -1.0f gives 0xBF80, which is -16512.
            int kk = BitConverter.ToInt16(low, 0);
            object[] obj = new object[2];
            obj[0] = tt;
            obj[1] = kk;
            return obj;
        }

        /// <summary>
        /// A cast, not a conversion. Arrays of reference types pass through array covariance, while
        /// an int[] or any non-array fails and returns false with arry null.
        /// </summary>
        private bool TryObject(object value, out Object[] arry)
        {
            arry = null;
            try
            {
                arry = (Object[])value;
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region 反射


        /// <summary>
        /// Looks for Zenrolor.Compressor.Station.dll beside this control's assembly and the class
        /// Zenrolor.Compressor.Station.Name inside it. It returns null when either the file or the
        /// type is missing.
        /// </summary>
        private IStation ReflectClass(string Name)
        {
            string file = GetType().Assembly.Location;
            string path = new FileInfo(file).Directory?.ToString() + "\\Zenrolor.Compressor.Station";
            string dllname = path + ".dll";
            #region 程序集序
            string ClassName = "Zenrolor.Compressor.Station." + Name;

            #endregion
            if (!File.Exists(dllname))
            {
                return null;
            }
            Assembly assembly = Assembly.LoadFile(dllname);
            if (assembly == null)
            {
                return null;
            }
            object obj1 = assembly.CreateInstance(ClassName, true);

            Type type = assembly.GetType(ClassName);
            if (type == null)
            {
                return null;
            }


            // A new handler is created for each call and needs a parameterless constructor; a type
            // that does not implement IStation throws on this cast.
            return (IStation)Activator.CreateInstance(type);
        }

        #endregion
    }
}
