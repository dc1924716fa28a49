// 替身：PLC 通讯（PLCManager）。设备不可得，写入的字保存在内存中并记入日志。
using System.Collections.Generic;
using ICSharpCode.Core;

namespace PLCManager
{
    public class PlcData
    {
        private static readonly PlcData _instance = new PlcData();
        private Dictionary<string, Dictionary<int, object>> words = new Dictionary<string, Dictionary<int, object>>();

        public static PlcData Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 从 index 起写入设备 equipKey 的字
        /// </summary>
        public void PlcWriteByEquipKey(string equipKey, int index, object[] values)
        {
            lock (words)
            {
                Dictionary<int, object> block;
                if (!words.TryGetValue(equipKey, out block))
                {
                    block = new Dictionary<int, object>();
                    words[equipKey] = block;
                }
                for (int i = 0; i < values.Length; i++)
                {
                    block[index + i] = values[i];
                }
            }
            LoggingService.Info("写入PLC：" + equipKey + "[" + index + "] = " + string.Join(",", values));
        }

        /// <summary>
        /// 读取设备 equipKey 第 index 个字，未写入过为 null
        /// </summary>
        public object PlcReadByEquipKey(string equipKey, int index)
        {
            lock (words)
            {
                Dictionary<int, object> block;
                object value;
                if (words.TryGetValue(equipKey, out block) && block.TryGetValue(index, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
