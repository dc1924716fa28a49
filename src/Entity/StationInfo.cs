namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 工位配置信息及当前断面数据
    /// </summary>
    public class StationInfo
    {
        public string stationID { get; set; }

        public string StationCode { get; set; }

        public string StationName { get; set; }

        /// <summary>
        /// 工位数据表
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 前工位数据表，为空则不校验前工位
        /// </summary>
        public string PreTableName { get; set; }

        /// <summary>
        /// 数据项个数
        /// </summary>
        public int ParaCount { get; set; }

        /// <summary>
        /// 工位处理类名(Type_Class)
        /// </summary>
        public string StationType { get; set; }

        public string lineID { get; set; }

        public string barcodeHead { get; set; }

        /// <summary>
        /// 是否主线
        /// </summary>
        public bool IfMainline { get; set; }

        public string PLCName { get; set; }

        public int PLCBlock { get; set; }

        /// <summary>
        /// 是否NG下料工位
        /// </summary>
        public bool NGTakeStation { get; set; }

        /// <summary>
        /// 工位断面数据
        /// </summary>
        public stationPara Data { get; set; } = new stationPara();

        /// <summary>
        /// 当前断面数据的副本，交给工位处理线程，下次扫描替换 Data 时不受影响
        /// </summary>
        public StationInfo Copy()
        {
            return (StationInfo)MemberwiseClone();
        }
    }
}
