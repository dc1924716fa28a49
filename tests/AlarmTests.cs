/*
 * Checks that alarm buttons turn set bits in PLC words into alarms, using the texts configured per
 * unit and bit. The alarms go into the shared AlarmControl list and the T_AlarmRecord table, and
 * the tests also check the button colour and click actions. McListView then shows that list.
 * Because the list is a singleton and the table is shared, every test starts from an emptied list
 * and table.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zenrolor.Compressor.Entity;
using Zenrolor.Controls.Base;

namespace Zenrolor.Controls.Compressor.Tests
{
    public class AlarmTests
    {
        public AlarmTests()
        {
            // xUnit builds a new instance for each test, so this constructor empties the singleton
            // alarm list and the record table before every test; without it, alarms left by an
            // earlier test would change the counts asserted here.
            AlarmControl.Instance.AlarmLIst.Clear();
            TestWords.Query("DELETE FROM T_AlarmRecord");
        }

        /// <summary>
        /// 第1单元字0的位0、位2，第2单元字5（单元内第2个字）的位0
        /// </summary>
        private static object[] TwoUnitWords()
        {
            // Word 0 = 5 (binary 101) sets bits 0 and 2 of unit 1. Word 5 = 1 sets bit 0 of the
            // second word of unit 2, which the tests expect as index 1 × 16 + 0 = 16.
            object[] words = TestWords.Zeros(24);
            words[0] = 5;
            words[5] = 1;
            return words;
        }

        [Fact]
        public void AlarmButton_WordsBecomeAlarmsWithConfigTextsColourAndClickAction()
        {
            AlarmButton button = new AlarmButton();
            button.NewFillColor = Color.Red;
            button.OldFillColor = Color.Green;
            int clicks = 0;
            button.ClickActionList.Add(new DesignAction { Handler = delegate { clicks++; } });

            // Assigning MCValue is what turns the set bits into alarms, colours the button and
            // runs the click actions.
            button.MCValue = TwoUnitWords();

            Assert.Equal(Color.Red, button.BackColor);
            // The click action runs once when alarms appear, and the later assertion shows it does
            // not run again when they clear.
            Assert.Equal(1, clicks);
            AlarmInfo[] alarms = AlarmControl.Instance.AlarmLIst.ToArray();
            Assert.Equal(3, alarms.Length);
            Assert.Contains(alarms, a => a.AlarmUnit == 1 && a.AlarmIndex == 0 && a.AlarmString == "上料单元急停按下");
            Assert.Contains(alarms, a => a.AlarmUnit == 1 && a.AlarmIndex == 2 && a.AlarmString == "上料单元气压不足");
            Assert.Contains(alarms, a => a.AlarmUnit == 2 && a.AlarmIndex == 16 && a.AlarmString == "壳体压装真空不足");

            // 三条报警各记录一次，尽管第二个变化的字再次调用了 AlarmSave
            DataTable records = TestWords.Query("SELECT AlarmUnit, AlarmIndex, AlarmString FROM T_AlarmRecord");
            // Three bits give exactly three rows, so handling the second changed word must not
            // store the unit 1 alarms a second time.
            Assert.Equal(3, records.Rows.Count);
            Assert.Single(records.Select("AlarmUnit = 2 AND AlarmIndex = 16 AND AlarmString = '壳体压装真空不足'"));

            // All-zero words clear every alarm and restore the old fill colour, while the click
            // count stays at one.
            button.MCValue = TestWords.Zeros(24);
            Assert.Empty(AlarmControl.Instance.AlarmLIst);
            Assert.Equal(Color.Green, button.BackColor);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void AlarmButton_ClearedBitRemovesOnlyItsAlarm()
        {
            AlarmButton button = new AlarmButton();
            button.MCValue = TwoUnitWords();
            object[] words = TwoUnitWords();
            // 4 is binary 100, so bit 0 of word 0 clears and bit 2 stays set; only the unit 1
            // index 0 alarm should leave the list.
            words[0] = 4;
            button.MCValue = words;

            Assert.Equal(2, AlarmControl.Instance.AlarmLIst.Count);
            Assert.DoesNotContain(AlarmControl.Instance.AlarmLIst, a => a.AlarmUnit == 1 && a.AlarmIndex == 0);
            // Clearing a bit removes the alarm from the live list but leaves its stored record,
            // and no new row is added, so the table still holds three rows.
            Assert.Equal(3, TestWords.Query("SELECT * FROM T_AlarmRecord").Rows.Count);
        }

        [Fact]
        public void McListView_ListsAlarmsAfterUpdate()
        {
            McListView list = new McListView();
            AlarmButton button = new AlarmButton();
            button.MCValue = TwoUnitWords();

            // The list shows nothing until UpdateListView copies the current alarms into its
            // items.
            list.UpdateListView();

            Assert.Equal(3, list.Items.Count);
            ListViewItem first = list.Items[0];
            // The first column is a 1-based row number, not the unit or index, so the third item
            // reads "3".
            Assert.Equal("1", first.Text);
            Assert.Equal(AlarmControl.Instance.AlarmLIst[0].AlarmString, first.SubItems[1].Text);
            // The time column uses the HH:mm:ss form of the alarm's AlarmTime.
            Assert.Equal(AlarmControl.Instance.AlarmLIst[0].AlarmTime.ToString("HH:mm:ss"), first.SubItems[2].Text);
            Assert.Equal("3", list.Items[2].Text);
        }
    }
}
