/*
 * Holds one data item: its actual value, limits and remark as strings, plus an integer result.
 */
namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 工位数据项
    /// </summary>
    public class dataUnite
    {
        public string actValue { get; set; }

        public string MaxValue { get; set; }

        public string MinValue { get; set; }

        public int result { get; set; }

        public string Remark { get; set; }
    }
}
