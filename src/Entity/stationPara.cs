using System.Collections.Generic;

namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 工位断面数据
    /// </summary>
    public class stationPara
    {
        /// <summary>
        /// 工位状态
        /// </summary>
        public string state { get; set; }

        public string data { get; set; }

        /// <summary>
        /// 生产结果 1:OK
        /// </summary>
        public int ProductOkNg { get; set; }

        /// <summary>
        /// 托盘号
        /// </summary>
        public string RFIDNo { get; set; }

        public string productDate { get; set; }

        /// <summary>
        /// 产品条码
        /// </summary>
        public string ProductBarcode { get; set; }

        /// <summary>
        /// 物料条码
        /// </summary>
        public string MaterialBarcode { get; set; }

        /// <summary>
        /// 重投
        /// </summary>
        public bool Restart { get; set; }

        /// <summary>
        /// 返修
        /// </summary>
        public bool ReWork { get; set; }

        public bool DP_OpenFlag { get; set; }

        /// <summary>
        /// 产品条码已更新
        /// </summary>
        public bool BarcodeUpdate { get; set; }

        /// <summary>
        /// 物料条码已更新
        /// </summary>
        public bool MaterialBarcodeUpdate { get; set; }

        /// <summary>
        /// 作业请求
        /// </summary>
        public bool AskWork { get; set; }

        /// <summary>
        /// 作业完成序号
        /// </summary>
        public int MaskID { get; set; }

        /// <summary>
        /// 作业完成，有新数据
        /// </summary>
        public bool NewFlag { get; set; }

        /// <summary>
        /// 机种
        /// </summary>
        public int machineID { get; set; }

        /// <summary>
        /// 数据项
        /// </summary>
        public List<dataUnite> SavedataList { get; set; } = new List<dataUnite>();

        /// <summary>
        /// 子条码
        /// </summary>
        public List<subLine> subLineList { get; set; } = new List<subLine>();
    }
}
