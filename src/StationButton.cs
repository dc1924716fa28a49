/*
 * A WinForms station tile shows a production station's name, product type and automatic state, and
 * turns each PLC word array assigned to MCValue into a stationPara snapshot. Setting MCValue
 * parses the words in ParaFormart, which also updates isConnect, State and NewMachineID. SetText
 * then refreshes the labels. On a work request or a completion mark, it queues PreStationWork or
 * SaveStationdata on the thread pool with StationInfo.Copy(). StationInfo is loaded lazily by a
 * stored procedure keyed by the ID part of MCStationName. Its StationType names a class that
 * ReflectClass creates from a station assembly beside this one, which does the actual work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using Zenrolor.Compressor.Entity;
using Zenrolor.Compressor.Station;

using Zenrolor.Controls.Base;
using Zenrolor.Controls.Feeding;
using Zenrolor.Codd.Session;
using Zenrolor.Controls.Compressor.Properties;
using Zenrolor.Basic;

using Zenrolor.Gui.Edit.Dialog;

using PLCManager;
using ICSharpCode.Core;
namespace Zenrolor.Controls.Compressor
{
    /// <summary>
    /// 工位组件
    /// </summary>
    [ToolboxBitmap(typeof(Mixer2), "ICONS.mixer.bmp")]
    public partial class StationButton : FeedingControl
    {
        /// <summary>
        /// 控件单击触发事件列表
        /// </summary>
        private List<DesignAction> _clickActionList = new List<DesignAction>();
        /// <summary>
        /// 控件键盘按下事件列表
        /// </summary>
        private List<DesignAction> _keyDownActionList = new List<DesignAction>();
        /// <summary>
        /// 控件键盘弹起事件列表
        /// </summary>
        private List<DesignAction> _keyUpActionList = new List<DesignAction>();
        #region 混炼设计布局

        public event EventHandler ReshreshStationData;
        #endregion
        /// <summary>
        /// 组件是否可见
        /// </summary>
        private bool _mcVisible = true;
        /// <summary>
        /// 组件是否可用
        /// </summary>
        private bool _mcEnabled = true;
        /// <summary>
        /// 组件验证
        /// </summary>
        private bool _isValid = true;
        /// <summary>
        /// MC值
        /// </summary>
        private object _mcvalue;
        /// <summary>
        /// Taken from the factory when the instance is constructed and reused by InitStationInfo
        /// and getMachineName; both return early when it is null, leaving station info uncached or
        /// the product-type name unchanged.
        /// </summary>
        private DbHelper dbHelper = DataSourceFactory.Instance.GetDbHelper("DataSource1");

        /// <summary>
        /// Word 1 of the PLC array; ParaFormart reads the work-request flag from this same
        /// position.
        /// </summary>
        private const int dataStateIndex = 1;
        /// <summary>
        /// Reset point for the sequence counter dataIndex.
        /// </summary>
        const int MaxData = 6000;
        /// <summary>
        /// Number of words reserved for barcodes after the tray word: with barcodes starting at
        /// word 10, parameter records start at word 100.
        /// </summary>
        const int dataLength = 90;
        public StationButton()
        {
            InitializeComponent();
            // The name box is read-only so the tile acts as a display; the other two boxes stay
            // editable.
            textBox1.ReadOnly = true;
            textBox1.Multiline = true;
            textBox1.BackColor = Color.LightCyan;
            textBox2.BackColor = Color.LightCyan;
            textBox3.BackColor = Color.LightCyan;

            pressureSwitch1.Status = PressureSwitch.Statuses.Off;
            // Moving panel5 from panel4 onto the picture box, with a transparent background, makes
            // the pressure-switch lamp draw over the image; WinForms transparency only shows the
            // parent's pixels, so the picture box must be the parent.
            panel5.Parent = pictureBox1;
            panel5.BackColor = Color.Transparent;
            // Shows the empty label texts until the first MCValue update or ClearText.
            SetDefautText();  
        }


        /// <summary>
        /// Last accepted sequence number, -1 before any has been accepted.
        /// </summary>
        int dataIndex = -1;
        bool FirstRead = true;
        /// <summary>
        /// Lock shared by OnRerefreshData and PreWorkThread so that reading StationInfo and
        /// queueing its copy happen one at a time; the queued work itself runs later, outside the
        /// lock.
        /// </summary>
        public object read = new object();
        /// <summary>
        /// Runs only the designer layout, so an instance built this way skips the label setup,
        /// background colours and lamp overlay done by the parameterless constructor.
        /// </summary>
        public StationButton(IContainer container)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigning replaces the whole list object held by the control.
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

        /// <summary>
        /// 工位状态
        /// </summary>
        [Description("工位"), Category("工位信息")]

        public Image picture
        {
            // Maps straight onto the picture box, whose default image comes from the project
            // resources.
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }
        /// <summary>
        /// 工位信息
        /// </summary>
        Station _station
        {
            get
            {
                // A new Station is built on every access from MCStationName, expected as
                // "ID:Name". For "12:Press" the ID is "12" and the name is "Press". For "12:A:B"
                // the name is only "A".
                Station para = new Station();
                if (!string.IsNullOrEmpty(MCStationName))
                {
                    string[] stationInfo = MCStationName.Split(new char[] { ':' });
                    // Text without a colon yields one element, so both fields keep whatever a new
                    // Station holds rather than being set to empty strings.
                    if (stationInfo.Length > 1)
                    {
                        para.StationID = stationInfo[0];
                        para.StationName = stationInfo[1];
                    }
                }
                else
                {
                    para.StationID = "";
                    para.StationName = "";
                }
                return para;
            }

        }

        /// <summary>
        /// Cache filled by GetInfoName; null until the first successful load.
        /// </summary>
        Zenrolor.Compressor.Entity.StationInfo _stationInfo;

        object _stationone;
        /// <summary>
        /// Last array accepted by the MCValue setter, compared by reference to skip repeated
        /// assignments.
        /// </summary>
        object _mcValue;

        /// <summary>
        /// 设备名称
        /// </summary>
        [Category("工位信息"), Description("工位"), Editor(typeof(PropertyGridFileItem), typeof(System.Drawing.Design.UITypeEditor))]
        public string MCStationName { get; set; }
        /// <summary>
        /// 读取工位信息
        /// </summary>
        public Zenrolor.Compressor.Entity.StationInfo StationInfo
        {
            get
            {
                // If loading returns early (no station ID, no dbHelper) or the query throws, the
                // cache stays null. The next access retries, and callers that dereference the
                // result throw inside their own try blocks.
                if (_stationInfo == null)
                {
                    InitStationInfo();
                }
                return _stationInfo;
            }
        }
        /// <summary>
        ///读配置表中的数据
        /// </summary>
        void InitStationInfo()
        {
            // Reparses MCStationName through _station; an empty or unparsable ID stops here
            // without a query.
            if (string.IsNullOrEmpty(_station.StationID))
            {
                return;
            }
            try
            {
                if (dbHelper == null)
                {
                    return;
                }
                dbHelper.ClearParameter();
                dbHelper.CommandType = CommandType.Text;
                dbHelper.CommandText = "";
                // The station ID is passed as a command parameter rather than concatenated into
                // the text.
                string sqlStr = @"Exec SP_Pro_getStationInfo @StationID";
                dbHelper.AddParameter("@StationID", _station.StationID);
                dbHelper.CommandText = sqlStr;
                DataTable dt = dbHelper.ToDataTable();
                // Called even when the table is empty, so an empty result still produces a cached
                // object.
                GetInfoName(dt);
            }
            catch (Exception ex)
            {
                LoggingService.Error("网络服务器请求失败" + ex.ToString());
            }
        }
        /// <summary>
        ///加载配置表的信息
        /// </summary>
        void GetInfoName(DataTable dt)
        {
            try
            {
                // The object is created before the row check, so a query returning no rows caches
                // a blank StationInfo and stops further queries. A conversion error partway
                // through caches the fields filled so far.
                _stationInfo = new Zenrolor.Compressor.Entity.StationInfo();
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    _stationInfo.stationID = dt.Rows[0]["StationID"].ToString();
                    _stationInfo.StationCode = dt.Rows[0]["StationCode"].ToString();
                    _stationInfo.StationName = dt.Rows[0]["StationName"].ToString();
                    _stationInfo.TableName = dt.Rows[0]["TableName"].ToString();
                    _stationInfo.PreTableName = dt.Rows[0]["PreTableName"].ToString();
                    // Convert.ToInt32 throws on a DBNull column, which jumps to the catch and
                    // leaves every later field at its default.
                    _stationInfo.ParaCount = Convert.ToInt32(dt.Rows[0]["paraCount"]);
                    _stationInfo.StationType = dt.Rows[0]["Type_Class"].ToString();
                    _stationInfo.lineID = dt.Rows[0]["LineID"].ToString();
                    _stationInfo.barcodeHead = dt.Rows[0]["barcodeHead"].ToString();
                    // Only the flag value 1 marks the station as a main-line station.
                    _stationInfo.IfMainline = (Convert.ToInt32(dt.Rows[0]["LineTypeFlag"]) == 1 ? true : false);
                    _stationInfo.PLCName = dt.Rows[0]["PLCName"].ToString().Trim();
                    // DBNull.ToString() returns an empty string, so a null PLCBlock keeps its
                    // default instead of failing the conversion.
                    if (dt.Rows[0]["PLCBlock"].ToString() != "")
                    {
                        _stationInfo.PLCBlock = Convert.ToInt32(dt.Rows[0]["PLCBlock"]);
                    }
                    // Any positive IsNGStation value marks an NG take-off station.
                    _stationInfo.NGTakeStation = Convert.ToInt32(dt.Rows[0]["IsNGStation"]) > 0;
                    LoggingService.Debug("---------------------加载工位信息--------------------\r\n");
                    LoggingService.Debug("|工位序号:" + _stationInfo.stationID + ",工位编号:" + _stationInfo.StationCode +
                        ",工位名称:" + _stationInfo.StationName + ",产线编号" + _stationInfo.lineID + "|\r\n");
                    LoggingService.Debug("---------------------工位信息完成--------------------\r\n");
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("参数获取错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 工位刷新数据
        /// </summary>
        public void OnRerefreshData()
        {
            lock (read)
            {
                // The flag is cleared on the live data before the copy is taken. Because each
                // MCValue update replaces Data, this does not block the next completion.
                StationInfo.Data.NewFlag = false;
                // The worker receives the result of Copy() as its state object, so later MCValue
                // updates replace StationInfo.Data rather than the object handed to the worker.
                ThreadPool.QueueUserWorkItem(SaveStationdata, StationInfo.Copy());
            }

        }

        public void PreWorkThread()
        {
            lock (read)
            {
                // Same pattern as OnRerefreshData, but the worker runs the preparation step and no
                // flag is touched.
                ThreadPool.QueueUserWorkItem(PreStationWork, StationInfo.Copy());
            }

        }
        private void ResetPLCState(string EquipKey)
        {
            PLCManager.PlcData.Instance.PlcWriteByEquipKey(EquipKey, dataStateIndex, new object[] { 0 });

        }
        public void PreStationWork(object o)
        {
            // A state object of any other type, or null, ends the work item silently.
            Zenrolor.Compressor.Entity.StationInfo sInfo = o as Zenrolor.Compressor.Entity.StationInfo;
            if (sInfo == null)
            {
                return;
            }
            string ClassName = sInfo.StationType;
            // A new station handler is resolved from StationType on every work item.
            IStation Reflectstation = ReflectClass(ClassName);
            if (Reflectstation == null)
            {
                LoggingService.Debug("工位类型不存在" + ClassName + "  工位：" + sInfo.StationCode);
                return;
            }
            else
            {
                // Runs on a pool thread, not the UI thread.
                Reflectstation.PrepareWork(sInfo);
            }

        }
        public void SaveStationdata(object o)
        {
            // Mirrors PreStationWork but hands the snapshot to HandleData for saving.
            Zenrolor.Compressor.Entity.StationInfo sInfo = o as Zenrolor.Compressor.Entity.StationInfo;
            if (sInfo == null)
            {
                return;
            }
            string ClassName = sInfo.StationType;
            IStation Reflectstation = ReflectClass(ClassName);
            if (Reflectstation == null)
            {
                LoggingService.Debug("工位类型不存在" + ClassName + "  工位：" + sInfo.StationCode);
                return;
            }
            else
            {
                Reflectstation.HandleData(sInfo);
            }
        }
        public static byte[] Serialize(object obj)
        {
            // BinaryFormatter writes the full object graph with its type headers, so the bytes are
            // the serialized form, not the raw PLC words; it throws for types not marked
            // serializable.
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream m = new MemoryStream();
            b.Serialize(m, obj);
            byte[] OutArray = m.ToArray();
            m.Dispose();
            return OutArray;
        }

        public void ReceiveData(object bytes, string stationcode)
        {
            try
            {
                // This local named read hides the lock field of the same name inside this method.
                byte[] read = Serialize(bytes);
                if (read != null)
                {
                    // Hex dump of the serialized bytes, prefixed with the time and station code,
                    // written to the console only.
                    Console.WriteLine(DateTime.Now.ToString() + "》》》工位：" + stationcode + "，循环扫描数据:" + bytesToHexStr(read, read.Length));
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// 字节数组转16进制字符串

        public static string bytesToHexStr(byte[] bytes, int iLen)
        {
            // Writes two uppercase hex digits per byte, for example {0x0A, 0xFF} gives "0AFF". A
            // null array gives an empty string. iLen must not exceed the array length.
            StringBuilder sb = new StringBuilder();
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                {
                    sb.Append(bytes[i].ToString("X2"));
                }
            }
            return sb.ToString();
        }

        #region PLC读取

        /// <summary>
        /// 设备值
        /// </summary>
        public object MCValue
        {
            get { return _mcValue; }
            set
            {
                try
                {
                    // A null value clears the labels but keeps _mcValue, so reassigning the
                    // previous array afterwards is still skipped as unchanged.
                    if (value == null)
                    {
                        ClearText();
                        return;
                    }
                    object[] newValue;
                    // Only values castable to object[] are parsed; anything else is ignored
                    // without clearing the labels.
                    if (!this.TryObject(value, out newValue))
                    {
                        return;
                    }
                    // Reference comparison: only the very same array instance is skipped, while a
                    // new array with identical contents is parsed again.
                    if (value == _mcValue)
                    {
                        return;
                    }
                    time++;
                        // Stored before parsing, so if parsing throws, this instance will not be
                        // retried when assigned again.
                        _mcValue = value;
                        // Must run before SetText: ParaFormart also sets isConnect, State and
                        // NewMachineID, which SetText displays.
                        StationInfo.Data = ParaFormart(newValue, StationInfo.ParaCount);
                        SetText();
                        // Queued on every accepted update while the request word is nonzero, so a
                        // request held across several updates queues several preparation jobs.
                        if (StationInfo.Data.AskWork)
                        {
                            LoggingService.Debug("工位：" + StationInfo.StationCode + "  收到作业请求信号");
                            PreWorkThread();

                        }
                        //作业完成，上传数据
                        if (isConnect)
                        {
                            if (StationInfo.Data.NewFlag)
                            {
                                LoggingService.Debug("工位：" + StationInfo.StationCode + "  收到作业完成信号，开始上传数据。托盘号：" + StationInfo.Data.RFIDNo);
                                OnRerefreshData();
                            }
                        }
                }
                catch (Exception e)
                {
                    // Any failure in parsing or dispatch is written to the console; the labels
                    // keep whatever was last set.
                    Console.WriteLine(e.ToString());
                }

            }
        }
        #endregion
        /// <summary>
        /// 命名
        /// </summary>
        private string _textName = null;
        public string TextName
        {
            get { return _textName; }
            set { _textName = value; }
        }

        /// <summary>
        /// Written by SetStatus from bit 0 of word 0 and read by the MCValue setter and SetText.
        /// </summary>
        public bool isConnect { get; set; }

       private string _state = "";
        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// Product type whose name getMachineName last looked up successfully.
        /// </summary>
        public string OldMachineID { get; set; }
        private string _productCount = "";
        public string productCount
        {
            get { return _productCount; }
            set { _productCount = value; }
        }
        int time = 0;
        //获取工位断面数据
        public stationPara ParaFormart(object[] obj, int paraCount)
        {
            // Words used: 0 status bits, 1 work request, 2 completion mark, 5 product type, 6
            // count, 7 sub-barcode bits, 8 OK/NG, 9 tray, 10 onward barcodes, then 10-word
            // parameter records from word 100.
            stationPara stationPara = new stationPara();
            int index = 0;
            //连接状态及动作状态
            ArrayList dataIO = ConvertToBit(obj, index);
            // Bit 0 gives the connection and bit 1 the automatic state; the flags below use bits
            // 2, 3, 4, 6 and 7 of the same word.
            SetStatus(dataIO);
            stationPara.Restart = (Convert.ToInt32(dataIO[2]) == 1 ? true : false);
            stationPara.ReWork = (Convert.ToInt32(dataIO[6]) == 1 ? true : false);
            stationPara.DP_OpenFlag = (Convert.ToInt32(dataIO[7]) == 1 ? true : false);
            // Only logs the restart; no other action is taken here.
            if (stationPara.Restart) { LoggingService.Info(StationInfo.StationCode + ",开始重投"); }
            stationPara.BarcodeUpdate = (Convert.ToInt32(dataIO[3]) == 1 ? true : false);
            stationPara.MaterialBarcodeUpdate = (Convert.ToInt32(dataIO[4]) == 1 ? true : false);
            index += 1;
            //作业状态
            if ((int)obj[dataStateIndex] == 1)
            {
            }
            //作业请求
            stationPara.AskWork = (SingleConvertToInt(obj, index) > 0 ? true : false);
            index += 1;
            //作业完成         
            stationPara.MaskID = SingleConvertToInt(obj, index);
            // Any positive mark counts as a completion.
            stationPara.NewFlag = newData(stationPara.MaskID);
            // Skips words 3 and 4.
            index += 3;
            //机种
            stationPara.machineID = SingleConvertToInt(obj, index);
            // Feeds getMachineName, which compares it with OldMachineID.
            NewMachineID = stationPara.machineID.ToString();
            index += 1;
            //生产数量
            int producCount = SingleConvertToInt(obj, index);
            index += 1;
            // 故障ID
            ArrayList errorTypeList = ConvertToBit(obj, index);
            index += 1;
            //生产结果 0/1
            stationPara.ProductOkNg = SingleConvertToInt(obj, index);
            //托盘ID
            index += 1;
            // The tray number is shown in uppercase hex followed by the count padded to two
            // digits: tray 26 with count 3 gives "1A03", while count 123 gives "1A123".
            int RFIDNo = SingleConvertToInt(obj, index);
            stationPara.RFIDNo = string.Format("{0:X}", RFIDNo) + producCount.ToString().PadLeft(2, '0');

            index += 1;
            if ((stationPara.BarcodeUpdate) || (stationPara.MaterialBarcodeUpdate))
            {
                // Barcodes are read only when one of the update bits is set; otherwise the
                // snapshot keeps its default barcode fields.
                GetBarcodeList(obj, errorTypeList, index, ref stationPara);
            }
            // Jumps from word 10 to word 100 whether or not barcodes were read.
            index += dataLength;
            for (int i = 0; i < paraCount; i++)
            {
                dataUnite sdata = new dataUnite();
                // Each record holds two-word floats at offsets 0, 2, 4, 6 and 8. For paraCount 3
                // the records span words 100 to 129, so the array needs at least 130 words.
                sdata.actValue = ConvertToString(obj, index);
                sdata.MaxValue = ConvertToString(obj, index + 2);
                sdata.MinValue = ConvertToString(obj, index + 4);
                sdata.result = ConvertToInt(obj, index + 6);
                sdata.Remark = ConvertToString(obj, index + 8);
                index += 10;
                stationPara.SavedataList.Add(sdata);
            }
            return stationPara;

        }
        /// <summary>
        /// 条码信息获取
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private void GetBarcodeList(object[] buffer, ArrayList list, int index, ref stationPara sinfo)
        {
            // Six sub-line entries with IDs "0" to "5" are always added before any barcode is
            // read, so the list has six entries even when the material flag is off.
            try
            {
                //子条码信息
                for (int i = 0; i <= 5; i++)
                {
                    subLine subline = new subLine();
                    subline.lineID = i.ToString();
                    subline.barcode = "";
                    sinfo.subLineList.Add(subline);
                }
                //条码长度
                int barcodeLength = 10;
                //主条码信息
                if (sinfo.BarcodeUpdate)
                {
                    // Ten words give up to twenty characters; with index 10 this reads words 10 to
                    // 19.
                    sinfo.ProductBarcode = Getbarcode(buffer, index, barcodeLength);
                }
                index += barcodeLength;
                //子条码信息
                if (sinfo.MaterialBarcodeUpdate)
                {
                    // Bits 0 to 5 of word 7 choose which sub-barcodes are present. Sub-barcode 0
                    // reads from index (20 here), and the rest read from the fixed words 30 to 70.
                    // MaterialBarcode ends up holding the last sub-barcode present.
                    for (int i = 0; i <= 5; i++)
                    {
                        bool ifused = (Convert.ToInt32(list[i]) == 1 ? true : false);
                        if (ifused)
                        {
                            if (i == 0)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, index, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                            if (i == 1)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, 30, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                            if (i == 2)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, 40, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                            if (i == 3)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, 50, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                            if (i == 4)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, 60, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                            if (i == 5)
                            {
                                sinfo.subLineList[i].barcode = Getbarcode(buffer, 70, barcodeLength);
                                sinfo.MaterialBarcode = sinfo.subLineList[i].barcode;
                            }
                        }
                    }
                }

            }
            catch (System.Exception)
            {
            }
        }
        private void GetBarcodeList(object[] buffer, int index, ref stationPara sinfo)
        {
            try
            {
                //子条码信息
                int num = System.Convert.ToInt32(buffer[index]);
                if (num <= 0)
                {
                    return;
                }
                int subcnt = num - 1;
                for (int i = 1; i <= subcnt; i++)
                {
                    subLine subline = new subLine();
                    subline.lineID = buffer[index + i].ToString();
                    subline.barcode = "";
                    sinfo.subLineList.Add(subline);
                }
                //条码长度
                int barcodeLength = 10;
                //主条码信息
                sinfo.ProductBarcode = Getbarcode(buffer, index + 4, barcodeLength); ;
                //子条码信息
                for (int i = 1; i <= subcnt; i++)
                {
                    sinfo.subLineList[i - 1].barcode = Getbarcode(buffer, index + 4 + (i * barcodeLength), barcodeLength);
                }
            }
            catch (System.Exception ex)
            {
                LoggingService.Debug("条码信息获取失败：" + ex.ToString());
            }
        }
        /// <summary>
        /// 判断是否为有效数据
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private bool newData2(int num)
        {
            if (num > dataIndex)
            {
                if ((dataIndex == -1) && (num != 1))
                    return false;
                dataIndex = num;
                if (dataIndex == MaxData)
                {
                    dataIndex = 0;
                }
                return true;
            }
            else
                return false;
        }
        private bool newData(int num)
        {
            if (num > 0)
            {
                // Any positive mark means new data, with no sequence check.
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 获取条码信息
        /// </summary>
        /// <param name="buffer">需要转换的字节</param>
        /// <param name="len">需要转换的字节长度</param>
        /// <returns></returns>
        private string Getbarcode(object[] buffer, int index, int len)
        {
            try
            {
                // Each word carries two ASCII characters, low byte first: the word 0x4241 yields
                // "AB".
                int[] temp = new int[len];
                for (int i = 0; i < len; i++)
                {
                    temp[i] = Convert.ToInt32(buffer[index + i]);
                }
                byte[] ary = new byte[len * 2];
                for (int i = 0; i < len; i++)
                {
                    ary[i * 2] = (byte)(temp[i] % 256);
                    ary[i * 2 + 1] = (byte)(temp[i] / 256);
                }
                // Padding NULs and line-break or tab characters are removed; ASCII decoding turns
                // bytes above 127 into '?'.
                return System.Text.Encoding.ASCII.GetString(ary).Replace("\0", "").Replace("\n", "").Replace("\r", "").Replace("\t", "");
            }
            catch (System.Exception ex)
            {
                // On a missing word or a failed conversion, the barcode becomes an empty string.
                LoggingService.Debug("条码信息获取失败：" + ex.ToString());
            }
            return "";
        }
        /// <summary>
        /// 状态信息获取
        /// </summary>
        /// <param name="array"></param>
        private void SetStatus(ArrayList array)
        {
            try
            {

                // Bit values are 0 or 1, so State here is always either the automatic or the
                // non-automatic text.
                isConnect = Convert.ToInt32(array[0]) == 1;
                State = stateString(Convert.ToInt32(array[1]));
            }
            catch
            {

            }
        }
        /// <summary>
        /// 得到字符类型的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertToString(object[] obj, int index)
        {
            // Four decimals in the current culture's format, so 1.5 gives "1.5000" and a failed
            // read (-1) gives "-1.0000".
            return convertTofloat(obj, index).ToString("F4");
        }
        /// <summary>
        /// 得到int类型的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private int ConvertToInt(object[] obj, int index)
        {
            // Convert.ToInt32 on a float rounds to the nearest even integer at halves: 2.5 gives 2
            // and 3.5 gives 4.
            return Convert.ToInt32(convertTofloat(obj, index));
        }
        /// <summary>
        /// 得到int类型的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private int SingleConvertToInt(object[] obj, int index)
        {
            try
            {
                // Values outside the Int16 range, a missing index or an unconvertible object give
                // 0, so an unsigned word of 40000 reads as 0.
                return Convert.ToInt16(obj[index]);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 二进制转换类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ArrayList ConvertToBit(object[] obj, int index)
        {
            // Returns 16 entries, least significant bit first. The word 5 (binary 101) gives 1, 0,
            // 1 followed by zeros, and -1 gives sixteen ones.
            ArrayList array = new ArrayList();
            int newIndex = SingleConvertToInt(obj, index);
            for (int i = 0; i < 16; i++)
            {
                int temp = newIndex & 1;
                array.Add(temp);
                newIndex = newIndex >> 1;
            }
            return array;
        }

        /// <summary>
        /// 状态类型
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string stateString(int state)
        {
            // Codes other than 0 and 1 all map to the unknown text.
            switch (state)
            {
                case 0:
                    return "非自动";
                case 1:
                    return "自动";
                case 2:
                    return "未知";
            }
            return "未知";
        }
        /// <summary>
        /// 读出来的值为object[]类型的，转换获得数据
        /// </summary>
        /// <param name="ob"></param>
        /// <returns></returns>
        private int GetValue(object ob)
        {
            int intValue = 0;
            try
            {
                object[] temp = ob as object[];
                object ov;
                if (temp == null)
                {
                    ov = ob;
                }
                else
                {
                    ov = temp[0];
                }
                intValue = Convert.ToInt32(ov);
            }
            catch
            {
                intValue = Convert.ToInt32(ob);
            }

            return intValue;
        }
        #region  数据格式转换

        /// <summary>
        /// 读取收到的数据，
        /// </summary>
        /// <param name="buff">收到的数据</param> 
        /// <param name="startIndex">要转换的起始位置</param>
        /// <returns>转换后的数据</returns>
        private float convertTofloat(object[] buff, int startIndex)
        {
            try
            {
                // The low two bytes of each word are joined, first word low, into a little-endian
                // float. The words 0x0000 and 0x3FC0 give bytes 00 00 C0 3F, which is 1.5. Any
                // exception returns -1.
                int i1 = Convert.ToInt32(buff[startIndex]);
                int i2 = Convert.ToInt32(buff[startIndex + 1]);

                byte[] bb1 = BitConverter.GetBytes(i1);
                byte[] bb2 = BitConverter.GetBytes(i2);
                byte[] b = new Byte[4];
                for (int i = 0; i < 2; i++)
                    b[i] = bb1[i];

                for (int i = 0; i < 2; i++)
                    b[i + 2] = bb2[i];

                return BitConverter.ToSingle(b, 0);
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// 把浮点型转换成对象
        /// </summary>
        /// <param name="ff"></param>
        /// <returns></returns>
        public object[] floatToObject(float ff)
        {
            // Splits a float into two words for the PLC: the low word is returned as a uint and
            // the high word as an Int16-ranged int.
            byte sign = 0x00;
            if (ff < 0f)
            {
                sign = 0x80;  //符号标志
                ff *= -1f;    //调用BitConverter.GetBytes的值 的符号需一致
            }

            // For -1.5 the magnitude 1.5 gives bytes 00 00 C0 3F; the high word becomes C0 BF
            // after the sign bit is added, returned as -16448.
            byte[] b = BitConverter.GetBytes(ff);
            byte[] bb1 = new Byte[4];         //bb1保存 整数部分     
            bb1[0] = b[0];
            bb1[1] = b[1];
            bb1[2] = 0x00;
            bb1[3] = 0x00;

            byte[] bb2 = new Byte[4];         //bb2保存 指数部分     
            bb2[0] = b[2];
            bb2[1] = b[3];
            bb2[2] = 0x00;
            bb2[3] = 0x00;
            bb2[1] = (byte)(bb2[1] + sign);
            uint i32 = BitConverter.ToUInt32(bb1, 0);
            int i16 = BitConverter.ToInt16(bb2, 0);
            object[] obj = new object[2];
            obj[0] = i32;
            obj[1] = i16;
            return obj;

        }
        #endregion

        /// <summary>
        /// 类型转换方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="arry"></param>
        /// <returns></returns>
        private bool TryObject(object value, out object[] arry)
        {
            arry = null;
            try
            {
                // A plain cast: it succeeds for object[] and, through array covariance, for arrays
                // of reference types such as string[], but fails for int[] or short[].
                arry = (object[])value;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 设置工位信息
        /// </summary>
        public void SetText()
        {
            try
            {
                if (isConnect)
                {
                    // The lamp reflects the connection bit parsed just before this call.
                    pressureSwitch1.Status = PressureSwitch.Statuses.On;
                }
                else
                {
                    pressureSwitch1.Status = PressureSwitch.Statuses.Off;
                }
                // Code and name are joined without a separator. If StationInfo is null, this
                // throws after the lamp was already set, and the catch leaves the text unchanged.
                textBox1.Text = "名称：" + StationInfo.StationCode + StationInfo.StationName;
                // May run a database query on the thread that set MCValue.
                textBox2.Text = "机种：" + getMachineName();
                textBox3.Text = "状态：" + State;
            }
            catch (Exception e)
            {
                LoggingService.Debug("信息设置失败" + e.ToString());
            }
        }
        /// <summary>
        /// 清空显示的数据
        /// </summary>
        public void ClearText()
        {
            try
            {
                pressureSwitch1.Status = PressureSwitch.Statuses.Off;
                // The name stays visible while the product type and state are blanked.
                textBox1.Text = "名称：" + StationInfo.StationCode + StationInfo.StationName;
                textBox2.Text = "机种：";
                textBox3.Text = "状态：";
            }
            catch (Exception e)
            {
                LoggingService.Debug("信息清空失败" + e.ToString());
            }
        }

        public string MachineName = "";
        public string NewMachineID = "";
        private string getMachineName()
        {
            // Once OldMachineID holds a non-empty ID, the first clause is true and the query runs
            // on every call. The cached name is returned directly only while OldMachineID is null
            // or empty and equal to NewMachineID.
            if (!string.IsNullOrEmpty(OldMachineID) || OldMachineID != NewMachineID)
            {
                try
                {
                    if (dbHelper == null)
                    {
                        return MachineName;
                    }
                    dbHelper.ClearParameter();
                    dbHelper.CommandType = CommandType.Text;
                    dbHelper.CommandText = "";
                    dbHelper.AddParameter("@ProductType", NewMachineID);
                    // Takes the first dictionary label of type productType whose value matches the
                    // product's type.
                    string sqlStr = @"  SELECT TOP 1 T2.dict_label FROM  T_BD_ProductInfo T1  LEFT JOIN dbo.sys_dict_data T2 ON T1.ProductType = T2.dict_value WHERE T2.dict_type = 'productType' AND T1.ProductType = @ProductType";
                    dbHelper.CommandText = sqlStr;
                    object obj = dbHelper.ToScalar();
                    // When no row matches, the previous MachineName is kept, so the label keeps
                    // showing the earlier product type's name.
                    if (obj != null)
                        MachineName = obj.ToString();
                }
                catch (Exception ex)
                {
                    LoggingService.Error("机种获取失败" + ex.ToString());
                    // OldMachineID is not advanced on failure, so the next call queries again.
                    return MachineName;
                }
                OldMachineID = NewMachineID;
            }
            return MachineName;
        }

        private void SetDefautText()
        {
            // Placeholder texts; the name text includes a line break that SetText replaces.
            pressureSwitch1.Status = PressureSwitch.Statuses.Off;
            textBox1.Text = "名称：\r\n";
            textBox2.Text = "机种：";
            textBox3.Text = "状态：";
        }

        #region 组件基础属性
        /// <summary>
        /// 组件父类
        /// </summary>
        public IBaseControl MCRoot
        {
            get
            {
                // Always returns null, and the setter discards the value.
                return null;
            }
            set
            {

            }
        }
        /// <summary>
        /// 数据源唯一标识
        /// </summary>
        [TypeConverter(typeof(DataSourceConverter))]
        [Description("数据连接"), Category("Data")]
        public string MCDataSourceID
        {
            get;
            set;
        }
        /// <summary>
        /// 数据源
        /// </summary>
        public MCDataSource MCDataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 是否数据库控件
        /// </summary>
        [Description("是否为数据库控件"), Category("Data")]
        public bool IsDbControl
        {
            get;
            set;
        }
        /// <summary>
        /// 初始化sql
        /// </summary>
        [Description("初始化SQL"), Category("Data")]
        public string InitDataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 执行语句
        /// </summary>
        [Description("执行SQL"), Category("Data")]
        public string ActionDataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 绑定数据源
        /// </summary>
        [Description("绑定数据源"), Category("Data")]
        public object BindDataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 数据库操作行为
        /// </summary>
        [Description("操作类型"), Category("Data")]
        public DbOptionTypes DbOptionType
        {
            get;
            set;
        }
        /// <summary>
        /// 组件是否可见
        /// </summary>
        [Description("是否可见"), Category("Behavior")]
        public bool MCVisible
        {
            get { return _mcVisible; }
            set { _mcVisible = value; }
        }
        /// <summary>
        /// 组件是否可用
        /// </summary>
        [Description("是否可用"), Category("Behavior")]
        public bool MCEnabled
        {
            get { return _mcEnabled; }
            set { _mcEnabled = value; }
        }
        /// <summary>
        /// 是否控制权限
        /// </summary>
        [Description("是否控制权限"), Category("Behavior")]
        public bool MCPurview
        {
            get;
            set;
        }
        /// <summary>
        /// 组件验证
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }
        #endregion
        /// <summary>
        /// 反射得到工位类
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        private Zenrolor.Compressor.Station.IStation ReflectClass(string Name)
        {
            // The station assembly is expected in the same directory as this control's assembly.
            // StationType "Press" resolves to the class Zenrolor.Compressor.Station.Press.
            string strpath = this.GetType().Assembly.Location;
            string path = new System.IO.FileInfo(strpath).Directory.ToString() + "\\Zenrolor.Compressor.Station";
            string path2 = path + ".dll";
            string ClassName = "Zenrolor.Compressor.Station." + Name;
            if (!System.IO.File.Exists(path2))
            {
                return null;
            }
            else
            {

                Assembly ReflectedAssembly = System.Reflection.Assembly.LoadFile(path2);
                if (ReflectedAssembly == null)
                {
                    return null;
                }

                else
                {
                    object obj = ReflectedAssembly.CreateInstance(ClassName, true);
                    // GetType here is case-sensitive, so the class name must match StationType
                    // exactly.
                    Type t = ReflectedAssembly.GetType(ClassName);
                    if (t == null)
                    {
                        return null;
                    }
                    // Activator needs a public parameterless constructor, and the cast requires
                    // the type to implement IStation.
                    return (IStation)Activator.CreateInstance(t);
                }
            }
        }

        private void StationButton_Click(object sender, EventArgs e)
        {
            // Wired to clicks on both the control and the picture. It opens a modal dialog for the
            // ID and name parsed from MCStationName, blocking the UI thread until it closes.
            Zenrolor.Gui.Edit.Dialog.FrmStationData gr = new Zenrolor.Gui.Edit.Dialog.FrmStationData(_station.StationID, _station.StationName);
            gr.ShowDialog();
        }
    }
}
