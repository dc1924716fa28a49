/*
 * Builds a demo window that places several panel controls, sets them up through their properties
 * and then writes simulated PLC words into them once a second. The constructor does all the setup
 * and starts the timer last. Each Tick runs Feed, which advances the shared tick counter and
 * derives the changing values from it. Words supplies zero-filled word arrays, and Float packs a
 * float into two 16-bit words, low word first. A PropertyGrid bound to stationButton shows its
 * properties live.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;
using Zenrolor.Controls.Base;
using Zenrolor.Controls.Compressor;

namespace Example
{
    /// <summary>
    /// 示例面板：按设计器的方式设置各控件，每秒按运行时的方式喂一次模拟的 PLC 字
    /// </summary>
    public class FrmExample : Form
    {
        private AlarmButton alarmButton = new AlarmButton();
        private McListView alarmList = new McListView();
        private DisplayButton displayButton = new DisplayButton();
        private PictureButton pictureButton = new PictureButton();
        private PLCButton plcButton = new PLCButton();
        private CompressorCurve curve = new CompressorCurve();
        private MachineButton machineButton = new MachineButton();
        private StationButton stationButton = new StationButton();
        private PropertyGrid propertyGrid = new PropertyGrid();
        private Timer timer = new Timer();
        /// <summary>
        /// Counts ticks since start; Feed increments it before use, so the first feed sees 1.
        /// </summary>
        private int tick;

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new FrmExample());
        }

        public FrmExample()
        {
            Text = "压缩机装配线操作面板示例";
            ClientSize = new Size(1000, 620);

            alarmButton.Text = "报警";
            alarmButton.NewFillColor = Color.Red;
            alarmButton.OldFillColor = Color.LightGreen;
            alarmButton.ClickActionList.Add(new DesignAction { Handler = delegate { LoggingService.Info("新报警"); } });
            Place(alarmButton, 10, 10, 100, 40);
            Place(alarmList, 10, 60, 560, 150);
            alarmList.View = View.Details;

            displayButton.Text = "状态";
            Color[] colors = { Color.Gray, Color.LightGreen, Color.Yellow, Color.Orange, Color.Red, Color.Blue, Color.Cyan, Color.White };
            for (int i = 0; i < colors.Length; i++)
            {
                // Sets the properties buttonColor0 to buttonColor7 by reflection; a missing
                // property makes GetProperty return null and SetValue throw. The eight colours
                // match the 0–7 range that Feed sends as tick % 8.
                displayButton.GetType().GetProperty("buttonColor" + i).SetValue(displayButton, colors[i], null);
            }
            Place(displayButton, 120, 10, 100, 40);

            pictureButton.ImageNew = Lamp(Color.Red);
            pictureButton.ImageOld = Lamp(Color.Green);
            Place(pictureButton, 230, 10, 100, 40);

            plcButton.Text = "压力";
            // Feed sends tick * 17 % 100, so the value swings across this setting: tick 4 gives
            // 68, tick 5 gives 85 and tick 6 gives 2.
            plcButton.Alarmvalue = 60;
            plcButton.NewFillColor = Color.Red;
            plcButton.OldFillColor = Color.LightGreen;
            plcButton.AutoAction = true;
            plcButton.ClickActionList.Add(new DesignAction { Handler = delegate { LoggingService.Info("压力超限"); } });
            Place(plcButton, 340, 10, 100, 40);

            curve.MaxValue = 200;
            curve.YWarnMaxLine = 180;
            curve.Title = "压装曲线";
            Place(curve, 10, 220, 400, 280);

            machineButton.MCMachine = "1";
            machineButton.StationOneAdrress = "PLC1.DB100";
            machineButton.StationTwoAddress = "PLC1.DB101";
            Place(machineButton, 420, 220, 150, 150);

            stationButton.MCStationName = "1:壳体压装";
            Place(stationButton, 420, 380, 127, 140);

            propertyGrid.SelectedObject = stationButton;
            Place(propertyGrid, 590, 10, 400, 600);

            timer.Interval = 1000;
            timer.Tick += delegate { Feed(); };
            // A Windows Forms timer raises Tick on the UI thread, so Feed can set control
            // properties directly.
            timer.Start();
        }

        private void Place(Control control, int x, int y, int width, int height)
        {
            control.SetBounds(x, y, width, height);
            Controls.Add(control);
        }

        /// <summary>
        /// Draws a filled circle, inset 2 px, on a 32×32 bitmap; the Graphics and brush are
        /// disposed here, and the bitmap is handed to the caller.
        /// </summary>
        private static Image Lamp(Color color)
        {
            Bitmap bitmap = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillEllipse(brush, 2, 2, 28, 28);
            }
            return bitmap;
        }

        /// <summary>
        /// 模拟一次 PLC 读取并给控件赋值
        /// </summary>
        private void Feed()
        {
            tick++;
            object[] alarms = Words(24);
            // Word 0 holds 5 for five ticks, then 0 for five: ticks 5–9 give 5 and ticks 10–14
            // give 0.
            alarms[0] = (tick / 5) % 2 == 1 ? 5 : 0;
            alarms[5] = (tick / 7) % 2 == 1 ? 1 : 0;
            alarmButton.MCValue = alarms;
            alarmList.UpdateListView();

            displayButton.MCValue = tick % 8;
            pictureButton.MCValue = tick % 2;
            plcButton.MCValue = tick * 17 % 100;

            object[] point = Words(4);
            // The first float steps by 10 over a 40-tick cycle, from -200 at tick % 40 == 0 to 190
            // at 39; tick 25 gives 50.
            Float(point, 0, (tick % 40) * 10 - 200);
            // The second float is 4 × the cycle position, up to 156, but -1 at the start of each
            // cycle.
            Float(point, 2, tick % 40 == 0 ? -1 : (tick % 40) * 4);
            curve.PointValue = point;

            object[] machine = Words(4);
            Float(machine, 0, 2);
            Float(machine, 2, tick);
            machineButton.MCValue = machine;
            object[] stationOne = Words(124);
            Float(stationOne, 0, 2);
            // The float at words 4–5 is 2 on every tenth tick and 1 otherwise; the last pair,
            // 114–115, still fits in 124 words.
            Float(stationOne, 4, tick % 10 == 0 ? 2 : 1);
            Float(stationOne, 6, 1);
            Float(stationOne, 104, 20 + tick % 5);
            Float(stationOne, 114, 30 + tick % 3);
            machineButton.StationOne = stationOne;

            object[] station = Words(120);
            station[0] = 1 | 2 | 8;
            station[1] = tick % 5 == 1 ? 1 : 0;
            station[2] = tick % 5 == 0 ? tick / 5 : 0;
            station[5] = 3;
            station[6] = tick % 100;
            station[8] = 1;
            station[9] = 0x1A;
            // Ten characters for any tick below 500,000,000, e.g. tick 12 gives YS00000002, so the
            // pair loop fills words 10–14 with no odd character left over.
            string barcode = "YS" + (tick / 5).ToString("D8");
            for (int i = 0; i < barcode.Length; i += 2)
            {
                // Each word holds two characters, the first in the low byte: Y then S gives
                // 0x5359.
                station[10 + i / 2] = barcode[i] | (barcode[i + 1] << 8);
            }
            Float(station, 100, 12.5f + tick % 3);
            Float(station, 110, 0.8f);
            stationButton.MCValue = station;
        }

        /// <summary>
        /// Returns a new array of boxed int zeros on each call, so no array is shared between ticks
        /// or controls.
        /// </summary>
        private static object[] Words(int length)
        {
            object[] words = new object[length];
            for (int i = 0; i < length; i++)
            {
                words[i] = 0;
            }
            return words;
        }

        /// <summary>
        /// 浮点数按 PLC 的两个字（低字在前）写入
        /// </summary>
        private static void Float(object[] words, int index, float value)
        {
            // GetBytes uses machine byte order; on little-endian hosts 1.0f gives bytes 00 00 80
            // 3F, so words[index] = 0 and words[index + 1] = 0x3F80.
            byte[] b = BitConverter.GetBytes(value);
            words[index] = b[0] | (b[1] << 8);
            words[index + 1] = b[2] | (b[3] << 8);
        }
    }
}
