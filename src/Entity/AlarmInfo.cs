using System;

namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 报警信息
    /// </summary>
    public class AlarmInfo
    {
        /// <summary>
        /// 报警单元，从1开始
        /// </summary>
        public int AlarmUnit { get; set; }

        /// <summary>
        /// 单元内的报警位序号
        /// </summary>
        public int AlarmIndex { get; set; }

        /// <summary>
        /// 报警时间
        /// </summary>
        public DateTime AlarmTime { get; set; }

        /// <summary>
        /// 报警文本
        /// </summary>
        public string AlarmString { get; set; }
    }
}
