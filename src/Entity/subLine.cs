/*
 * Pairs a sub-line ID with its barcode.
 */
namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 子线条码
    /// </summary>
    public class subLine
    {
        public string lineID { get; set; }

        public string barcode { get; set; }
    }
}
