/*
 * Draws a live X-Y curve as a Windows Forms control. A caller pushes an array of 16-bit word
 * values through PointValue. The array is cast by TryObject, decoded into x and y floats by
 * convertTofloat, stored as a pvalue in a bounded list, and the control is redrawn at once.
 * OnPaint lays out a grid scaled to the client rectangle, with the bottom sixth kept for x labels.
 * It maps each stored point through Xpostion and Yposition, so x runs from -xPointCount to
 * +xPointCount around the center and y runs from zero to MaxValue. Most appearance setters only
 * store the value and call Invalidate, while the font is built on first paint and rebuilt after
 * FontSize changes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ICSharpCode.Core;
using Zenrolor.Controls.Default;

#endregion

namespace Zenrolor.Controls.Compressor
{
    [ToolboxBitmap(typeof (CompressorCurve), "ICONS.Curve.bmp")]
    public class CompressorCurve : Control
    {
        private Color clrAxisColor = Color.Black;
        private Color clrAxisTextColor = Color.Black;
        private Color clrSliceTextColor = Color.Black;
        private Color clrsCurveColors = Color.Red;
        private Color clrTextColor = Color.Green;
        private int intCurveSize = 1;
        private int intFontSize = 9;
        private int _LineAlpha = 255;
        private DashStyle _LineStyle = DashStyle.Solid;
        private int _LineWidth = 2;
        /// <summary>
        /// Full-scale y value: Yposition maps it to one sixth of the height from the top and maps
        /// zero to five sixths.
        /// </summary>
        private int _MaXValue = 200;
        /// <summary>
        /// Upper bound on stored points; AddPoint drops the oldest entry once the list grows past
        /// it.
        /// </summary>
        private int _MaxPoint = 2000;
        [Description("Y轴报警上限值"), Category("曲线")] private int _YWarnMaxLine;
        [Description("Y轴报警下限值"), Category("曲线")] private int _YWarnLimiLine;
        [Description("Y轴报警上限值"), Category("曲线")] private int _XWarnMaxLine;
        [Description("Y轴报警下限值"), Category("曲线")] private int _XWarnLimiLine;
        /// <summary>
        /// Last raw array handed to AddPoint; the PointValue getter returns it unchanged.
        /// </summary>
        private object[] _CurrentValue = new object[4];
        private pvalue _CurrentXYValue = new pvalue();
        private Color _LineColor = Color.Black;
        /// <summary>
        /// Points in arrival order; OnPaint joins each pair of neighbouring entries with a straight
        /// segment, so the order shapes the curve.
        /// </summary>
        private List<pvalue> m_pvalues = new List<pvalue>();
        private string strTitle = "曲线图";
        private string _sName = "CurveName";
        private bool _bHaveAction = false;

        private DashStyle _dashStyle = DashStyle.Solid;
        /// <summary>
        /// Cached paint font; null until the first OnPaint, and set back to null when FontSize
        /// changes.
        /// </summary>
        private Font _font = null;

        private string _scalename = null;
        /// <summary>
        /// Number of horizontal divisions of the width; with 10, the x labels sit at tenths of the
        /// width and Xmid is 4.
        /// </summary>
        private int _xduan = 10;
        /// <summary>
        /// Half the x range: the axis spans -xPointCount to +xPointCount around the center.
        /// </summary>
        private int _xPointCount = 200;
        private string _PointName = null;
        private IContainer components = null;

        public CompressorCurve()
        {
            InitializeComponent();

            // User painting with double buffering avoids flicker when AddPoint forces repaints;
            // ResizeRedraw repaints on resize because every coordinate is proportional to the
            // client size.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer, true);

            Size = new Size(200, 180);
        }

        private int Xmid
        {
            // Index of the center label: 10/2 - 1 = 4, so the nine labels run from four steps left
            // to four steps right, and label 4 lands at (4+1)*W/10, the horizontal middle.
            get { return _xduan/2 - 1; }
        }

        [Description("文本字体"), Category("曲线文本")]
        public Font mFont
        {
            get { return _font; }
            set
            {
                _font = value;
                Invalidate();
            }
        }

        [Description("Y轴最大值"), Category("曲线")]
        public int MaxValue
        {
            get { return _MaXValue; }
            set
            {
                _MaXValue = value;
                Invalidate();
            }
        }


        public int YWarnMaxLine
        {
            get { return _YWarnMaxLine; }
            set
            {
                _YWarnMaxLine = value;
                Invalidate();
            }
        }

        public int YWarnLimiLine
        {
            get { return _YWarnLimiLine; }
            set
            {
                _YWarnLimiLine = value;
                Invalidate();
            }
        }

        public int XWarnMaxLine
        {
            get { return _XWarnMaxLine; }
            set
            {
                _XWarnMaxLine = value;
                Invalidate();
            }
        }

        public int XWarnLimiLine
        {
            get { return _XWarnLimiLine; }
            set
            {
                _XWarnLimiLine = value;
                Invalidate();
            }
        }

        [Description("X轴最大值"), Category("曲线")]
        public int xPointCount
        {
            get { return _xPointCount; }
            set
            {
                _xPointCount = value;
                Invalidate();
            }
        }


        public object[] CurrentValue
        {
            get { return _CurrentValue; }
            set { _CurrentValue = value; }
        }

        /// <summary>
        /// Last point decoded by AddPoint, replaced on every call and shown in the status text.
        /// </summary>
        public pvalue CurrentXYValue
        {
            get { return _CurrentXYValue; }
            set { _CurrentXYValue = value; }
        }

        [Description("曲线名称"), Category("曲线")]
        public string sName
        {
            get { return _sName; }
            set
            {
                _sName = value;
                Invalidate();
            }
        }

        [Description("图表标题"), Category("曲线")]
        public string Title
        {
            get { return strTitle; }
            set
            {
                strTitle = value;
                Invalidate();
            }
        }

        [Description("数字和文本的颜色"), Category("曲线文本")]
        public Color TextColor
        {
            get { return clrTextColor; }
            set
            {
                clrTextColor = value;
                Invalidate();
            }
        }


        [Description("坐标系的颜色"), Category("曲线")]
        public Color AxisColor
        {
            get { return clrAxisColor; }
            set
            {
                clrAxisColor = value;
                Invalidate();
            }
        }
		
        [Description("曲线颜色"), Category("曲线")]
        public Color CurveColor
        {
            get { return clrsCurveColors; }
            set
            {
                clrsCurveColors = value;
                Invalidate();
            }
        }

        [Description("边框风格"), Category("边框")]
        public DashStyle DashStyle
        {
            get { return _dashStyle; }
            set
            {
                _dashStyle = value;
                Invalidate();
            }
        }

        [Description("曲线风格"), Category("曲线")]
        public DashStyle LineStyle
        {
            get { return _LineStyle; }
            set
            {
                _LineStyle = value;
                Invalidate();
            }
        }

        [Description("数字和文本的字号"), Category("曲线文本")]
        public int FontSize
        {
            get { return intFontSize; }
            set
            {
                intFontSize = value;
                // Discarding the cached font makes OnPaint rebuild it at the new size on the next
                // paint; this also drops any font set through mFont.
                _font = null;
                Invalidate();
            }
        }

        [Description("曲线线宽"), Category("曲线")]
        public int CurveSize
        {
            get { return intCurveSize; }
            set
            {
                intCurveSize = value;
                Invalidate();
            }
        }

        [Description("边框颜色"), Category("边框")]
        public Color LineColor
        {
            get { return _LineColor; }
            set
            {
                _LineColor = value;
                Invalidate();
            }
        }

        [Description("边框线宽"), Category("边框")]
        public int LineWidth
        {
            get { return _LineWidth; }
            set
            {
                _LineWidth = value;
                Invalidate();
            }
        }

        [Description("边框线色透明值0~255"), Category("边框")]
        public int LineAlpha
        {
            get { return _LineAlpha; }
            set
            {
                _LineAlpha = value;
                Invalidate();
            }
        }

        public bool bHaveAction
        {
            get { return _bHaveAction; }
            set { _bHaveAction = value; }
        }

        public string ScaleName
        {
            get { return _scalename; }
            set { _scalename = value; }
        }

        /// <summary>
        /// Decodes one point from word values: elements 0 and 1 give x and elements 2 and 3 give y.
        /// When there are too few elements, the missing coordinate stays 0. Conversion errors
        /// propagate to the PointValue setter, which logs them.
        /// </summary>
        private void AddPoint(object[] xy)
        {
            float x = 0;
            float y = 0;

            if (xy.Length > 1)
            {
                x = convertTofloat(xy);
            }

            if (xy.Length > 3)
            {
                y = convertTofloat(new[] {xy[2], xy[3]});
            }

            CurrentValue = xy;
            pvalue p = new pvalue();
            p.xvalue = x;
            p.yvalue = y;
            CurrentXYValue = p;
            LoggingService.Debug("添加点,x:" + p.xvalue + "  Y:" + p.yvalue);
            m_pvalues.Add(p); // add the new point

            // Keeps at most _MaxPoint entries by discarding the oldest; RemoveAt(0) shifts the
            // whole list each time.
            if (m_pvalues.Count > _MaxPoint) // we can only fit so many points
            {
                m_pvalues.RemoveAt(0);
            }
            // A negative y empties the whole list, including the point just added, so the next
            // curve starts fresh, while CurrentXYValue still reports that point.
            if (y < 0)
            {
                m_pvalues.Clear();
            }
            // Refresh repaints synchronously instead of queuing like Invalidate, so each point
            // appears as soon as it is added.
            Refresh(); // redraw the curve
        }

        public string PointName
        {
            get { return _PointName; }
            set { _PointName = value; }
        }

        public object PointValue
        {
            get { return (CurrentValue); }
            set
            {
                // Failures are logged and not rethrown, so a value that fails to cast or convert
                // leaves the stored curve as it was.
                try
                {
                    object[] dataArray;
                    if (!TryObject(value, out dataArray))
                    {
                        LoggingService.Debug("数组转换错误" + value);
                        return;
                    }
                    AddPoint(dataArray);
                }
                catch (Exception ex)
                {
                    LoggingService.Debug("添加点失败" + ex);
                }
            }
        }

        /// <summary>
        /// Casts rather than converts. An array of any reference type passes through array
        /// covariance, and any other type throws and yields false. Null casts to a null array;
        /// AddPoint then throws on xy.Length, and the PointValue setter catches that.
        /// </summary>
        private bool TryObject(object value, out object[] arry)
        {
            arry = null;
            try
            {
                arry = (object[]) value;
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;

            GraphicsPath gp = new GraphicsPath();
            Rectangle r =
                new Rectangle(new Point(0, 0),
                              new Size(ClientSize.Width, ClientSize.Height));

            // Border around the whole client area using the border color, alpha, width and
            // DashStyle; Color.FromArgb throws if LineAlpha is outside 0 to 255.
            gp.AddRectangle(r);
            Pen p = null;
            p = new Pen(Color.FromArgb(LineAlpha, LineColor));
            p.Width = LineWidth;
            p.DashStyle = DashStyle;
            g.DrawPath(p, gp);
            if (p != null)
            {
                p.Dispose();
            }

            gp.Dispose();

            if (_font == null)
            {
                _font = new Font("宋体", FontSize, FontStyle.Regular);
            }

            SolidBrush axisBrush = new SolidBrush(clrAxisColor);
            Pen axisPen = new Pen(AxisColor, 1);

            // Five horizontal grid levels at 5/6, 4/6, 3/6, 2/6 and 1/6 of the height, labelled
            // i*MaxValue/4; with MaxValue 200 that gives 0, 50, 100, 150 and 200, and the zero
            // label is skipped.
            for (int i = 0; i < 5; i++)
            {
                double dbvalue = (double) i*MaxValue/4;
                if (dbvalue != 0)
                {
                    g.DrawString(dbvalue.ToString(), _font, axisBrush, r.Left,
                                 r.Top + r.Height - (i + 1)*r.Height/6);
                }


                // Draws every other sixtieth of the width, giving 30 dashes per grid line.
                for (int j = 0; j < 60; j += 2)
                {
                    float px = r.Left + r.Width*j/60;
                    float py = r.Top + r.Height - (i + 1)*r.Height/6;
                    float px1 = r.Left + r.Width*(j + 1)/60;
                    float py1 = r.Top + r.Height - (i + 1)*r.Height/6;
                    g.DrawLine(axisPen, px, py, px1, py1);
                }
            }


            // Nine x labels at (i+1)*W/10, valued (i-Xmid)*xPointCount/Xmid. With xPointCount 200
            // they read -200, -150 and so on up to 200. Shifting each label left by five pixels
            // per character roughly centers it on its tick.
            for (int i = 0; i < 9; i++)
            {
                double dbvalue = (double) (i - Xmid)*_xPointCount/Xmid;
                g.DrawString(dbvalue.ToString(), _font, axisBrush,
                             r.Left + (i + 1)*r.Width/_xduan - dbvalue.ToString().Length*5, r.Top + r.Height/6*5 + 2);

                // The center position gets a dashed vertical line rising from the baseline; each
                // other position gets a short tick 9/500 of the height tall.
                if (i == Xmid)
                {
                    // Odd j from 1 to 29 draw dashes 3/100 of the height long with equal gaps,
                    // starting one step above the baseline.
                    for (int j = 1; j < 30; j += 2)
                    {
                        float px = r.Left + r.Width/2;
                        float py = r.Top + r.Height - r.Height/6 - 9*r.Height*j/300;
                        float px1 = r.Left + r.Width/2;
                        float py1 = r.Top + r.Height - r.Height/6 - 9*r.Height*(j + 1)/300;
                        g.DrawLine(axisPen, px, py, px1, py1);
                    }
                }
                else
                {
                    float px = r.Left + (i + 1)*r.Width/_xduan;
                    float py = r.Top + r.Height - r.Height/6;
                    float px1 = r.Left + (i + 1)*r.Width/_xduan;
                    float py1 = r.Top + r.Height - r.Height/6 - 9*r.Height/500;
                    g.DrawLine(axisPen, px, py, px1, py1);
                }
            }



            // Upper and lower Y warning lines across the full width. They are placed with the same
            // mapping as Yposition but in integer arithmetic, so each division truncates, and a
            // MaxValue of zero makes this division throw.
            using (Pen p2 = new Pen(Color.Red, 3))
            {
                float wpoint = r.Top + r.Height - YWarnMaxLine*r.Height/6*4/MaxValue - r.Height/6;

                float x1 = r.Left;
                float y1 = wpoint;
                float x2 = r.Left + r.Width;
                float y2 = wpoint;
                g.DrawLine(p2, x1, y1, x2, y2);

                wpoint = r.Top + r.Height - YWarnLimiLine*r.Height/6*4/MaxValue - r.Height/6;

                x1 = r.Left;
                y1 = wpoint;
                x2 = r.Left + r.Width;
                y2 = wpoint;
                g.DrawLine(p2, x1, y1, x2, y2);
            }


            SolidBrush textBrush = new SolidBrush(clrTextColor);
            // graph title
            g.DrawString(strTitle, _font, textBrush, r.Width/2 + strTitle.Length, r.Top + 15);

            // Status text shows the most recently decoded point, y as pressure in Kg and x as
            // displacement in mm, even after a negative y has cleared the curve.
            g.DrawString("压力： " + CurrentXYValue.yvalue + "Kg  位移：" + CurrentXYValue.xvalue + "mm", _font, textBrush,
                         r.Left + 5, r.Top + 15);
            g.DrawString("曲线名称： " + sName, _font, textBrush, r.Left + 5, r.Bottom - 20);


            float max = MaxValue; // the max y value for the curve
            float ppv = ((float) (r.Width*0.9))/_xPointCount; // pixels per value for the x axis

            // draw the actual data curve

            Pen curvePen = new Pen(clrsCurveColors, intCurveSize);
            curvePen.DashStyle = LineStyle;


            // A segment needs two points; with one point or none, only the grid and the texts are
            // drawn.
            if (m_pvalues.Count > 1)
            {
                float x1 = Xpostion(m_pvalues[0].xvalue, r);
                float y1 = Yposition(m_pvalues[0].yvalue, r);
                for (int i = 1; i < m_pvalues.Count; i++)
                {
                    float x2 = Xpostion(m_pvalues[i].xvalue, r);
                    float y2 = Yposition(m_pvalues[i].yvalue, r);
                    g.DrawLine(curvePen, x1, y1, x2, y2);
                    x1 = x2;
                    y1 = y2;
                }
            }


            axisBrush.Dispose();
            axisPen.Dispose();
            curvePen.Dispose();
            textBrush.Dispose();
            base.OnPaint(pe);
        }

        /// <summary>
        /// Maps x so that 0 lands at the horizontal center and ±xPointCount land on the outer label
        /// positions. For width 200, 200/10*8 = 160 pixels span 2*xPointCount, so x = 200 with
        /// xPointCount 200 gives 100 + 200*160/400 = 180, which is the ninth label.
        /// rect.Width/_xduan is integer division, so a width not divisible by ten shrinks the span
        /// slightly.
        /// </summary>
        private float Xpostion(float value, Rectangle rect)
        {
            return rect.Width/2
                   + (value)
                     *
                     (rect.Width/_xduan*(_xduan - 2))/(xPointCount*2);
        }

        /// <summary>
        /// Maps 0 to five sixths of the height and MaxValue to one sixth, matching the grid. For
        /// example, height 180, MaxValue 200 and y = 100 give 180 - 60 - 30 = 90. A value above
        /// MaxValue or below zero is drawn outside the grid.
        /// </summary>
        private float Yposition(float value, Rectangle rect)
        {
            return rect.Top + rect.Height - value*rect.Height/6.0f*4.0f/MaxValue - rect.Height/6;
        }

        /// <summary>
        /// Rebuilds an IEEE 754 single from two 16-bit words: the low two bytes of buff[0] form the
        /// low half and the low two bytes of buff[1] the high half. Bit 15 of the second word is
        /// the sign; it is cleared and the result negated. On a little-endian machine, words 0 and
        /// 16256 give 1.0, and 0 and 49024 give -1.0. Convert.ToInt32 throws on values it cannot
        /// convert.
        /// </summary>
        private float convertTofloat(object[] buff)
        {
            int flag = 1;
            int data1 = Convert.ToInt32(buff[0]);
            int data2 = Convert.ToInt32(buff[1]);
            if (data2 >= 32768)
            {
                data2 -= 32768;
                flag = -1;
            }
            Byte[] bb1 = BitConverter.GetBytes(data1);
            Byte[] bb2 = BitConverter.GetBytes(data2);
            Byte[] b = new Byte[4];
            for (int i = 0; i < 2; i++)
                b[i] = bb1[i];
            for (int i = 0; i < 2; i++)
                b[i + 2] = bb2[i];

            return BitConverter.ToSingle(b, 0)*flag;
        }

        /// <summary>
        /// Splits a float into two words: the magnitude's low two bytes become an unsigned first
        /// word and its high two bytes the second word. For a negative input, 0x80 is added to the
        /// top byte to set bit 15. The second word is read back with ToInt16, so a set bit 15 comes
        /// out as a negative number.
        /// </summary>
        private object[] floatToObject(float ff)
        {
            byte flag = 0x0;
            if (ff < 0)
            {
                flag = 128; //0x80;
                ff *= -1;
            }
            byte[] data = BitConverter.GetBytes(ff);
            byte[] b1 = new byte[4];
            b1[0] = data[0];
            b1[1] = data[1];
            b1[2] = 0x00;
            b1[3] = 0x00;

            byte[] b2 = new byte[4];
            b2[0] = data[2];
            b2[1] = data[3];
            b2[2] = 0x00;
            b2[3] = 0x00;


            //最高位置1
            b2[1] += flag;

            uint data1 = BitConverter.ToUInt32(b1, 0);
            int data2 = BitConverter.ToInt16(b2, 0);

            object[] values = new object[2];

            values[0] = data1;
            values[1] = data2;

            return values;
        }

        /// <summary>
        /// One plotted point; the constructor stamps the creation time, which the drawing code does
        /// not read.
        /// </summary>
        public class pvalue
        {
            public pvalue()
            {
                time = DateTime.Now;
            }

            public float xvalue { get; set; }
            public float yvalue { get; set; }
            public DateTime time { get; set; }
        }

        /// <summary>
        /// Releases the container that InitializeComponent created in the constructor, then lets
        /// the base control clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
