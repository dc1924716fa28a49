// 替身：面板运行时的投料类控件（Zenrolor.Controls.Feeding）。运行时不可得，此处只给出控件库用到的部分。
using System.Drawing;
using System.Windows.Forms;

namespace Zenrolor.Controls.Feeding
{
    /// <summary>
    /// 投料类组合控件的基类
    /// </summary>
    public class FeedingControl : UserControl
    {
    }

    /// <summary>
    /// 压力开关：开为绿色，关为灰色
    /// </summary>
    public class PressureSwitch : Control
    {
        public enum Statuses
        {
            Off,
            On
        }

        private Statuses _status = Statuses.Off;

        public Statuses Status
        {
            get { return _status; }
            set
            {
                _status = value;
                Invalidate();
            }
        }

        public string StatusName { get; set; }

        public bool bHaveAction { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(_status == Statuses.On ? Color.LimeGreen : Color.Gray))
            {
                e.Graphics.FillEllipse(brush, 0, 0, Width - 1, Height - 1);
            }
            base.OnPaint(e);
        }
    }

    /// <summary>
    /// 投料器，与压力开关同样显示开/关状态
    /// </summary>
    public class BatchFeeder : PressureSwitch
    {
    }

    public class Mixer2 : Control
    {
    }
}
