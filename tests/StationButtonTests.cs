/*
 * Checks how StationButton decodes its PLC word block: status bits, product type, barcode, tray,
 * result and parameter floats. A finished record is saved only if the station is connected, and on
 * a background thread, so tests poll or sleep before checking. A work request asks the previous
 * station's table for a verdict and logs whether work is allowed. The tests also cover hex logging
 * of raw data and the records dialog that opens on click.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenrolor.Controls.Feeding;
using Zenrolor.Gui.Edit.Dialog;

namespace Zenrolor.Controls.Compressor.Tests
{
    public class StationButtonTests
    {
        /// <summary>
        /// Status bits in word 0: 1 means connected, 2 means automatic mode, and 8 means the
        /// barcode field holds a new scan.
        /// </summary>
        private const int Connected = 1, Auto = 2, BarcodeFlag = 8;

        /// <summary>
        /// 工位字：0状态位，1作业请求，2作业完成序号，5机种，6数量，8结果，9托盘，10起条码，100起数据项
        /// </summary>
        private static object[] Words(int status, string barcode)
        {
            object[] words = TestWords.Zeros(120);
            words[0] = status;
            words[5] = 3;
            words[6] = 7;
            words[8] = 1;
            words[9] = 0xAB;
            // The barcode starts at word 10 with two characters per word; the two floats at words
            // 100 and 110 are expected as Para1 and Para2.
            TestWords.PutText(words, 10, barcode);
            TestWords.PutFloat(words, 100, 12.5f);
            TestWords.PutFloat(words, 110, 0.75f);
            return words;
        }

        private static StationButton Station(string name)
        {
            StationButton button = new StationButton();
            button.MCStationName = name;
            return button;
        }

        private static string Text(StationButton button, string name)
        {
            return TestWords.Find<TextBox>(button).Single(t => t.Name == name).Text;
        }

        private static PressureSwitch.Statuses Switch(StationButton button)
        {
            return TestWords.Find<PressureSwitch>(button).Single().Status;
        }

        [Fact]
        public void StationButton_ShowsConnectionNameProductTypeAndState_NullClears()
        {
            StationButton button = Station("1:壳体压装");

            button.MCValue = Words(Connected | Auto, "");

            Assert.Equal(PressureSwitch.Statuses.On, Switch(button));
            // From "1:壳体压装" the number becomes a two-digit "ST01" prefix before the name; product
            // type 3 in word 5 is looked up as a configured name.
            Assert.Equal("名称：ST01壳体压装", Text(button, "textBox1"));
            Assert.Equal("机种：旋转式压缩机", Text(button, "textBox2"));
            Assert.Equal("状态：自动", Text(button, "textBox3"));

            button.MCValue = Words(0, "");
            Assert.Equal(PressureSwitch.Statuses.Off, Switch(button));
            Assert.Equal("状态：非自动", Text(button, "textBox3"));

            button.MCValue = Words(Connected | Auto, "");
            // A null value turns the connection indicator off and empties the product and state
            // texts, but the station name stays.
            button.MCValue = null;
            Assert.Equal(PressureSwitch.Statuses.Off, Switch(button));
            Assert.Equal("名称：ST01壳体压装", Text(button, "textBox1"));
            Assert.Equal("机种：", Text(button, "textBox2"));
            Assert.Equal("状态：", Text(button, "textBox3"));
        }

        [Fact]
        public void StationButton_BarcodeDecodedOnlyWhenFlagged()
        {
            StationButton button = Station("1:壳体压装");

            // Without bit 8 the barcode words are not decoded, so the barcode stays null even
            // though the words hold text.
            button.MCValue = Words(Connected, "YS2026A0001");
            Assert.Null(button.StationInfo.Data.ProductBarcode);

            button.MCValue = Words(Connected | BarcodeFlag, "YS2026A0001");
            Assert.Equal("YS2026A0001", button.StationInfo.Data.ProductBarcode);
            Assert.Equal("AB07", button.StationInfo.Data.RFIDNo);
        }

        [Fact]
        public void StationButton_FinishedRecordOfConnectedStationIsSaved()
        {
            StationButton button = Station("1:壳体压装");
            object[] words = Words(Connected | BarcodeFlag, "YS-SAVE-01");
            // Word 2 holds a finished sequence number; a new value, here 1 after 0, marks a record
            // to save.
            words[2] = 1;

            button.MCValue = words;

            DataTable saved = null;
            Assert.True(TestWords.WaitFor(delegate
            {
                saved = TestWords.Query("SELECT * FROM T_Data_ST01 WHERE ProductBarcode = @b", "@b", "YS-SAVE-01");
                return saved.Rows.Count > 0;
            }));
            Assert.Equal("AB07", saved.Rows[0]["RFIDNo"]);
            // Station parameters are stored as text with four decimals: 12.5 becomes "12.5000" and
            // 0.75 becomes "0.7500".
            Assert.Equal("12.5000", saved.Rows[0]["Para1"]);
            Assert.Equal("0.7500", saved.Rows[0]["Para2"]);
            // Once saved, the record's NewFlag is reset so the same record is not saved again.
            Assert.False(button.StationInfo.Data.NewFlag);

            words = Words(BarcodeFlag, "YS-SAVE-02");
            words[2] = 2;
            button.MCValue = words;
            // Bit 1 is missing from this status, so the record with sequence 2 must not be saved;
            // the sleep gives a save that should not happen time to show up.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(0, TestWords.Query("SELECT * FROM T_Data_ST01 WHERE ProductBarcode = 'YS-SAVE-02'").Rows.Count);
        }

        [Fact]
        public void StationButton_NextScanDoesNotChangeTheRecordBeingSaved()
        {
            StationButton button = Station("1:壳体压装");
            for (int i = 0; i < 5; i++)
            {
                object[] words = Words(Connected | BarcodeFlag, "YS-SAVE-03");
                words[2] = 1;
                button.MCValue = words;
                // This scan sets word 2 back to 0, so the next loop's 1 is a new sequence and each
                // of the five loops saves one record. It arrives while the previous save may still
                // be running, so the saved record must not pick up the next barcode.
                button.MCValue = Words(Connected | BarcodeFlag, "YS-NEXT-03");
            }

            Assert.True(TestWords.WaitFor(() => TestWords.Query("SELECT * FROM T_Data_ST01 WHERE ProductBarcode = 'YS-SAVE-03'").Rows.Count == 5));
            Assert.Equal(0, TestWords.Query("SELECT * FROM T_Data_ST01 WHERE ProductBarcode = 'YS-NEXT-03'").Rows.Count);
        }

        [Fact]
        public void StationButton_WorkRequestGetsVerdictFromPreviousStation()
        {
            // Station 2's request is judged by the ProductOkNg of the same barcode in station 1's
            // table: 1 allows work and 0 forbids it.
            TestWords.Query("INSERT INTO T_Data_ST01 (ProductBarcode, ProductOkNg) VALUES ('YS-OK', 1)");
            TestWords.Query("INSERT INTO T_Data_ST01 (ProductBarcode, ProductOkNg) VALUES ('YS-NG', 0)");
            StationButton button = Station("2:气密检测");
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                object[] words = Words(Connected | BarcodeFlag, "YS-OK");
                // Word 1 set to 1 is the work request; the verdict is written to the console from
                // a background thread.
                words[1] = 1;
                button.MCValue = words;
                Assert.True(TestWords.WaitFor(() => log.ToString().Contains("工位：ST02 条码：YS-OK 允许作业")));

                words = Words(Connected | BarcodeFlag, "YS-NG");
                words[1] = 1;
                button.MCValue = words;
                Assert.True(TestWords.WaitFor(() => log.ToString().Contains("工位：ST02 条码：YS-NG 禁止作业")));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void StationButton_ReceiveDataPrintsRawBytesAsHex()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                new StationButton().ReceiveData(new byte[] { 0x0A, 0xBC, 0xFF }, "ST01");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("工位：ST01，循环扫描数据:", log.ToString());
            Assert.Contains("0ABCFF", log.ToString());
            // Each byte becomes two uppercase hex digits with no separator; the second argument is
            // the number of bytes to convert.
            Assert.Equal("0ABCFF", StationButton.bytesToHexStr(new byte[] { 0x0A, 0xBC, 0xFF }, 3));
        }

        /// <summary>
        /// Exposes the protected OnClick, so the test can click without a visible window.
        /// </summary>
        private class ClickableStation : StationButton
        {
            public void Click()
            {
                OnClick(EventArgs.Empty);
            }
        }

        [Fact]
        public void StationButton_ClickShowsStationRecords()
        {
            TestWords.Query("INSERT INTO T_Data_ST02 (ProductBarcode, ProductOkNg) VALUES ('YS-SHOW-01', 1)");
            ClickableStation button = new ClickableStation();
            button.MCStationName = "2:气密检测";
            string title = null;
            bool listed = false;

            TestWords.WhileModal<FrmStationData>(delegate(FrmStationData form)
            {
                title = form.Text;
                DataGridView grid = TestWords.Find<DataGridView>(form).Single();
                listed = grid.Rows.Cast<DataGridViewRow>().Any(r => "YS-SHOW-01".Equals(r.Cells["ProductBarcode"].Value));
            }, button.Click);

            // The dialog title uses the station name after the colon, and its grid lists that
            // station's table rows.
            Assert.Equal("工位数据：气密检测", title);
            Assert.True(listed);
        }
    }
}
