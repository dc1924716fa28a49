/*
 * Checks how MachineButton decodes float pairs from PLC words into its text and its per-station
 * records. A finished record must be written back to the PLC, raise ReshreshStationData with the
 * machine as sender, and be saved once on a background thread. Machine and station definitions
 * come from the configuration database by machine number. Incomplete setups and unfinished records
 * must be skipped without saving.
 */
using System;
using System.Data;
using System.IO;
using PLCManager;
using Xunit;

namespace Zenrolor.Controls.Compressor.Tests
{
    public class MachineButtonTests
    {
        [Fact]
        public void MachineButton_ShowsNameStateAndCount()
        {
            MachineButton button = new MachineButton();
            button.MCMachine = "1";
            object[] words = TestWords.Zeros(4);
            // Floats take two words each. In these words, the float at word 0 is expected to give
            // the state text and the float at word 2 the production count.
            TestWords.PutFloat(words, 0, 2f);
            TestWords.PutFloat(words, 2, 12f);

            button.MCValue = words;

            Assert.Equal("机台名称：1号压缩机装配机\r\n机台状态：自动\r\n生产数量：12", button.Text);
            // The station tables also come from the machine configuration: station two of machine
            // 1 maps to T_Data_ST02.
            Assert.Equal("T_Data_ST02", button.Machine.StationTwo.TableName);
        }

        [Fact]
        public void MachineButton_FinishedStationOneRecordResetsPlcAndIsSaved()
        {
            MachineButton button = new MachineButton();
            button.MCMachine = "1";
            button.StationOneAdrress = "MachineTest.StationOne";
            object raisedBy = null;
            button.ReshreshStationData += delegate(object sender, System.EventArgs e) { raisedBy = sender; };
            object[] words = TestWords.Zeros(124);
            TestWords.PutFloat(words, 0, 2f);
            TestWords.PutFloat(words, 4, 2f);
            TestWords.PutFloat(words, 6, 1f);
            // Per the assertions, the float at word 4 equal to 2 marks the record as finished, and
            // the floats at words 104 and 114 become Para1 and Para2.
            TestWords.PutFloat(words, 104, 7.5f);
            TestWords.PutFloat(words, 112, 99f);
            TestWords.PutFloat(words, 114, 8.25f);
            int before = TestWords.Query("SELECT * FROM T_Data_ST01").Rows.Count;

            // 工位数据先于 MCValue 到达
            button.StationOne = words;

            Assert.Same(button.Machine, raisedBy);
            // After a finished record is handled, the button writes word 4 back to 0 under the
            // configured PLC key, so the PLC does not report the same record again.
            Assert.Equal((uint)0, PlcData.Instance.PlcReadByEquipKey("MachineTest.StationOne", 4));
            Assert.Equal(0x3F80, PlcData.Instance.PlcReadByEquipKey("MachineTest.StationOne", 5));
            DataRow row = null;
            // Saving happens off the calling thread, so the test polls until a row newer than the
            // starting count appears.
            Assert.True(TestWords.WaitFor(delegate
            {
                DataTable dt = TestWords.Query("SELECT * FROM T_Data_ST01 ORDER BY ID DESC");
                row = dt.Rows.Count > before ? dt.Rows[0] : null;
                return row != null;
            }));
            // Machine parameters are stored as text with two decimals (7.5 becomes "7.50"), unlike
            // the four decimals used for station buttons.
            Assert.Equal("7.50", row["Para1"]);
            Assert.Equal("8.25", row["Para2"]);
            Assert.Equal(1L, row["ProductOkNg"]);
        }

        /// <summary>
        /// Builds the smallest finished record: the finished marker 2 at word 4 and one parameter
        /// at word 104.
        /// </summary>
        private static object[] Finished(float para1)
        {
            object[] words = TestWords.Zeros(124);
            TestWords.PutFloat(words, 4, 2f);
            TestWords.PutFloat(words, 104, para1);
            return words;
        }

        [Fact]
        public void MachineButton_StationTwoRecordIsSavedAndNeitherRecordTwice()
        {
            MachineButton button = new MachineButton();
            button.MCMachine = "1";
            button.StationOneAdrress = "MachineTest.One";
            button.StationTwoAddress = "MachineTest.Two";
            int one = TestWords.Query("SELECT * FROM T_Data_ST01").Rows.Count;
            int two = TestWords.Query("SELECT * FROM T_Data_ST02").Rows.Count;

            button.StationOne = Finished(1.5f);
            button.StationTwo = Finished(2.5f);

            Assert.Equal(0x3F80, PlcData.Instance.PlcReadByEquipKey("MachineTest.Two", 5));
            Assert.True(TestWords.WaitFor(() => TestWords.Query("SELECT * FROM T_Data_ST02 WHERE Para1 = '2.50'").Rows.Count == 1));
            // The pause gives any second save time to run, so the exact +1 counts below show that
            // neither station saved its record twice.
            System.Threading.Thread.Sleep(300);
            Assert.Equal(one + 1, TestWords.Query("SELECT * FROM T_Data_ST01").Rows.Count);
            Assert.Equal(two + 1, TestWords.Query("SELECT * FROM T_Data_ST02").Rows.Count);
        }

        [Fact]
        public void MachineButton_StationDataWithoutMachineOrStationClassIsSkipped()
        {
            MachineButton unset = new MachineButton();
            unset.StationOne = Finished(1f);
            // With no MCMachine set there is no machine, and setting station data must be ignored
            // rather than throw.
            Assert.Null(unset.Machine);

            // INSERT OR IGNORE keeps these rows unique when tests run again against the same
            // configuration database.
            TestWords.Query("INSERT OR IGNORE INTO T_BD_Machine VALUES (9, '9号机')");
            TestWords.Query("INSERT OR IGNORE INTO T_BD_Station (StationID, StationName, TableName, paraCount, Type_Class, MachineID) VALUES (9, '缺类工位', 'T_Data_ST01', 2, 'NoSuchStation', 9)");
            MachineButton button = new MachineButton();
            button.MCMachine = "9";
            button.StationOneAdrress = "MachineTest.NoClass";
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // A synchronized writer is used because the missing-class message is written from a
            // background thread.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                button.StationOne = Finished(1f);
                Assert.True(TestWords.WaitFor(() => log.ToString().Contains("工位类型不存在NoSuchStation")));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void MachineButton_RecordWithoutFinishedFlagIsNotSaved()
        {
            MachineButton button = new MachineButton();
            button.MCMachine = "1";
            button.StationOneAdrress = "MachineTest.NotFinished";
            object[] words = TestWords.Zeros(124);
            // The float 1 at word 4 is not the finished marker, so nothing is saved or written
            // back, and the PLC key stays unset (null).
            TestWords.PutFloat(words, 4, 1f);

            button.StationOne = words;

            Assert.False(button.Machine.StationOne.Data.NewFlag);
            Assert.Null(PlcData.Instance.PlcReadByEquipKey("MachineTest.NotFinished", 4));
        }
    }
}
