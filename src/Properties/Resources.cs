/*
 * Each read of velriza decodes the embedded PNG into a new Bitmap owned by the caller; a wrong
 * resource name gives a null stream, which the Bitmap constructor rejects with an exception.
 */
using System.Drawing;

namespace Zenrolor.Controls.Compressor.Properties
{
    /// <summary>
    /// 控件库的嵌入资源
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// 工位图片（空白占位图）
        /// </summary>
        internal static Bitmap velriza
        {
            get
            {
                return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Zenrolor.Controls.Compressor.Properties.velriza.png"));
            }
        }
    }
}
