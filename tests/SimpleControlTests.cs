/*
 * Checks how the simpler PLC-bound controls map a value to their look. DisplayButton picks a
 * colour per status, PictureButton switches between two images around zero, and PLCButton compares
 * the value with a limit and runs its click actions when the value crosses it. CompressorCurve
 * plots float pairs and is cleared by a negative Y. The last test checks that MCVisible and
 * MCEnabled take effect at run time on each control type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zenrolor.Controls.Base;

namespace Zenrolor.Controls.Compressor.Tests
{
    public class SimpleControlTests
    {
        [Fact]
        public void DisplayButton_StatusPicksItsColourAndOthersKeepIt()
        {
            DisplayButton button = new DisplayButton();
            button.buttonColor3 = Color.Red;
            button.buttonColor7 = Color.Blue;

            // MCValue accepts either an array, whose first element is used, or a plain value.
            button.MCValue = new object[] { 3 };
            Assert.Equal(Color.Red, button.BackColor);
            button.MCValue = 7;
            Assert.Equal(Color.Blue, button.BackColor);
            // Status 8 has no colour set, so the button keeps the last colour instead of falling
            // back to a default.
            button.MCValue = 8;
            Assert.Equal(Color.Blue, button.BackColor);
        }

        [Fact]
        public void PictureButton_ShowsImageNewAboveZero()
        {
            PictureButton button = new PictureButton();
            button.ImageNew = new Bitmap(4, 4);
            button.ImageOld = new Bitmap(4, 4);

            button.MCValue = 1;
            Assert.Same(button.ImageNew, button.Image);
            Assert.Equal(1, button.MCValue);
            button.MCValue = 0;
            Assert.Same(button.ImageOld, button.Image);

            // 运行时经 IBaseControl 赋值
            ((IBaseControl)button).MCValue = 1;
            Assert.Same(button.ImageNew, button.Image);
        }

        [Fact]
        public void PLCButton_ColoursByLimitAndRunsClickOncePerCrossing()
        {
            PLCButton button = new PLCButton();
            button.Alarmvalue = 50;
            button.NewFillColor = Color.Red;
            button.OldFillColor = Color.Green;
            button.AutoAction = true;
            int clicks = 0;
            button.ClickActionList.Add(new DesignAction { Handler = delegate { clicks++; } });

            // 60 rises above the limit of 50, which turns the button red and runs the click action
            // once; 70 stays above the limit and adds no click.
            button.MCValue = 60;
            Assert.Equal(Color.Red, button.BackColor);
            button.MCValue = 70;
            Assert.Equal(1, clicks);
            button.MCValue = 40;
            Assert.Equal(Color.Green, button.BackColor);
            // After falling to 40, a value of exactly 50 counts as crossing again and runs the
            // action a second time, so the limit itself counts as reached.
            button.MCValue = 50;
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void CompressorCurve_AddsPointsFromWordsAndNegativeYClears()
        {
            CompressorCurve curve = new CompressorCurve();
            curve.CurveColor = Color.Blue;
            object[] point = TestWords.Zeros(4);
            // The first point (-100, 20) and the second (100, 150) are each built as two floats in
            // four words; only the latest point is checked as the current value.
            TestWords.PutFloat(point, 0, -100f);
            TestWords.PutFloat(point, 2, 20f);
            curve.PointValue = point;
            point = TestWords.Zeros(4);
            TestWords.PutFloat(point, 0, 100f);
            TestWords.PutFloat(point, 2, 150f);
            curve.PointValue = point;

            Assert.Equal(100f, curve.CurrentXYValue.xvalue);
            Assert.Equal(150f, curve.CurrentXYValue.yvalue);
            Assert.True(CurvePixels(curve) > 0);

            // A Y of -1 in the same X/Y slots clears the curve, so no pixel of the curve colour
            // remains.
            TestWords.PutFloat(point, 2, -1f);
            curve.PointValue = point;
            Assert.Equal(-1f, curve.CurrentXYValue.yvalue);
            Assert.Equal(0, CurvePixels(curve));
        }

        /// <summary>
        /// Renders the control and counts pixels that exactly match Color.Blue, the curve colour
        /// set by the test, as a measure of whether a curve is drawn.
        /// </summary>
        private static int CurvePixels(CompressorCurve curve)
        {
            int count = 0;
            using (Bitmap bitmap = new Bitmap(curve.Width, curve.Height))
            {
                curve.DrawToBitmap(bitmap, new Rectangle(0, 0, curve.Width, curve.Height));
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        if (bitmap.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb())
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        [Fact]
        public void MCVisibleAndMCEnabled_ApplyAtRunTime()
        {
            AlarmButton alarm = new AlarmButton();
            alarm.MCVisible = false;
            alarm.MCEnabled = false;
            DisplayButton display = new DisplayButton();
            display.MCVisible = false;
            display.MCEnabled = false;
            PictureButton picture = new PictureButton();
            picture.MCVisible = false;
            picture.MCEnabled = false;
            PLCButton plc = new PLCButton();
            plc.MCVisible = false;
            plc.MCEnabled = false;
            MachineButton machine = new MachineButton();
            machine.MCVisible = false;
            machine.MCEnabled = false;
            McListView list = new McListView();
            list.MCVisible = false;
            list.MCEnabled = false;

            // The type name is passed as the failure message, so a failing control can be
            // identified.
            foreach (Control c in new Control[] { alarm, display, picture, plc, machine, list })
            {
                Assert.False(c.Visible, c.GetType().Name);
                Assert.False(c.Enabled, c.GetType().Name);
            }
            // The setting also works in reverse: MCVisible = true makes the control visible again.
            plc.MCVisible = true;
            Assert.True(plc.Visible);
        }
    }
}
