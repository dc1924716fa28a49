/*
 * Keeps one shared set of alarm data for the application, created on first use of Instance.
 * Construction loads six alarm-text tables from the XML config, sections Setting/Unit1 to
 * Setting/Unit6, into AlarmString1 to AlarmString6, keyed from 0. McListView reads AlarmLIst and
 * the two flags through Instance. It redraws AlarmLIst only while AlarmChange is true and resets
 * UpdateFinish after each call.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;


using Zenrolor.Compressor.Entity;

namespace Zenrolor.Controls.Compressor
{
    public class AlarmControl
    {

       private static AlarmControl _instance;
        private TXmlConfigHandler xml = new TXmlConfigHandler(".\\Config.xml");
       //创建初始化报警容器，专门存放采集下来 的数据
        public List<byte> AlarmUnit1 = new List<byte>();
        public List<byte> AlarmUnit2 = new List<byte>();
        public List<byte> AlarmUnit3 = new List<byte>();
        public List<byte> AlarmUnit4 = new List<byte>();
        public List<byte> AlarmUnit5 = new List<byte>();
        public List<byte> AlarmUnit6 = new List<byte>();

        

        //创建初始化报警列表容器,Dictionary<int,string>从0开始调用
        public Dictionary<int, string> AlarmString1 = new Dictionary<int, string>();
        public Dictionary<int, string> AlarmString2 = new Dictionary<int, string>();
        public Dictionary<int, string> AlarmString3 = new Dictionary<int, string>();
        public Dictionary<int, string> AlarmString4 = new Dictionary<int, string>();
        public Dictionary<int, string> AlarmString5 = new Dictionary<int, string>();
        public Dictionary<int, string> AlarmString6 = new Dictionary<int, string>();

        //统一存储报警列表的容器
        public List<AlarmInfo> AlarmLIst = new List<AlarmInfo>();

        public AlarmControl()
        {
            InitAlarmString();
            UpdateFinish = false;
            AlarmChange = false;
        }

        /// <summary>
        /// Double-checked locking on sysnc. The outer test skips the lock once the instance exists.
        /// The inner test stops a second thread that also passed the outer test from building
        /// another instance and reading the config again.
        /// </summary>
        public static AlarmControl Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (sysnc)
                    {
                        if (_instance == null)
                        {
                            _instance = new AlarmControl();
                        }
                    }
                }
                return _instance;
            }
        }

        private void InitAlarmString()
        {
            ConfigAlarm("Setting/Unit1", AlarmString1);

            ConfigAlarm("Setting/Unit2", AlarmString2);

            ConfigAlarm("Setting/Unit3", AlarmString3);

            ConfigAlarm("Setting/Unit4", AlarmString4);

            ConfigAlarm("Setting/Unit5", AlarmString5);

            ConfigAlarm("Setting/Unit6", AlarmString6);

         }
       public bool AlarmChange { get; set; }
       public bool UpdateFinish { get; set; }
        /// <summary>
        /// Reads count from the section, then alarm1 to alarmN. For count 3, keys 0, 1 and 2 hold
        /// alarm1, alarm2 and alarm3. An exception, such as a non-numeric count, is logged and ends
        /// only this section, and entries already added stay.
        /// </summary>
        private void ConfigAlarm(string ConSection, Dictionary<int, string> armlist)
        {
            
            try
            {
                int totlecount = Convert.ToInt32(xml.ReadValue(ConSection, "count"));
             
                    for (int i = 1; i <= totlecount; i++)
                    {
                        string key = "alarm" + i.ToString();
                        string value = xml.ReadValue(ConSection, key ).ToString();
                        armlist.Add(i - 1, value);
                    }
            }
            catch (Exception ex)
            {
                LoggingService.Error("报警文本读取失败：" + ConSection + ex.ToString());
            }
        }


        private static readonly Object sysnc = new Object(); 
    }
}
