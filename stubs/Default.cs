// 替身：面板运行时的基础控件（Zenrolor.Controls.Default）。运行时不可得，此处只给出控件库用到的部分。
using System.ComponentModel;
using System.Drawing;

namespace Zenrolor.Controls.Default
{
    /// <summary>
    /// 带报警填充色的按钮
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        [Description("报警填充色"), Category("Appearance")]
        public Color NewFillColor { get; set; }

        [Description("正常填充色"), Category("Appearance")]
        public Color OldFillColor { get; set; }
    }

    public class TextBox : System.Windows.Forms.TextBox
    {
    }
}
