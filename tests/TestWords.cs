/*
 * Test helpers that pack floats and ASCII text into PLC-style 16-bit words, run SQL against the
 * configuration database, and poll for results written by background threads. They also find child
 * controls recursively and act on a modal dialog while it is open. WhileModal depends on a
 * WinForms timer firing inside the dialog's modal message loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Zenrolor.Basic;
using Zenrolor.Codd.Session;

namespace Zenrolor.Controls.Compressor.Tests
{
    /// <summary>
    /// 测试辅助：PLC 字的拼装、配置库查询、等待与查找控件
    /// </summary>
    internal static class TestWords
    {
        /// <summary>
        /// 浮点数拆成 PLC 的两个字（低字在前）
        /// </summary>
        public static void PutFloat(object[] words, int index, float value)
        {
            // GetBytes uses the host's byte order; on a little-endian host 1f gives bytes 00 00 80
            // 3F, so the low word is 0 and the high word is 0x3F80.
            byte[] b = BitConverter.GetBytes(value);
            words[index] = b[0] | (b[1] << 8);
            words[index + 1] = b[2] | (b[3] << 8);
        }

        /// <summary>
        /// ASCII 文本按每字两个字符（低字节在前）放入 PLC 字
        /// </summary>
        public static void PutText(object[] words, int index, string text)
        {
            for (int i = 0; i < text.Length; i += 2)
            {
                // With an odd length the last word gets 0 in its high byte; for example, "AB"
                // becomes 0x41 | 0x42 << 8 = 0x4241.
                int high = i + 1 < text.Length ? text[i + 1] : 0;
                words[index + i / 2] = text[i] | (high << 8);
            }
        }

        public static object[] Zeros(int length)
        {
            object[] words = new object[length];
            for (int i = 0; i < length; i++)
            {
                // The words are boxed ints set to 0, so code reading them finds numbers and not
                // nulls.
                words[i] = 0;
            }
            return words;
        }

        public static DataTable Query(string sql, params object[] nameValues)
        {
            DbHelper db = DataSourceFactory.Instance.GetDbHelper(DataSourceFactory.MCDbType.Configuration);
            db.CommandType = CommandType.Text;
            db.CommandText = sql;
            // The extra arguments are read in pairs: parameter name, then value.
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                db.AddParameter((string)nameValues[i], nameValues[i + 1]);
            }
            return db.ToDataTable();
        }

        /// <summary>
        /// 等到条件成立（工位处理在线程池中执行），最多5秒
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            // The check runs before each 50 ms sleep, up to 100 times, so it waits about 5 seconds
            // at most and returns at once if the condition already holds.
            for (int i = 0; i < 100; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding a match before its children; the parent
        /// itself is never returned.
        /// </summary>
        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                {
                    yield return (T)c;
                }
                foreach (T inner in Find<T>(c))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// 模态对话框弹出后对它执行 onShown，随后关闭
        /// </summary>
        public static void WhileModal<T>(Action<T> onShown, Action showDialog) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            // The WinForms timer ticks on the UI thread, and the modal loop of showDialog keeps
            // handling its messages, so the handler runs while the dialog is open.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible)
                    {
                        // The timer is stopped before onShown, so a tick during onShown cannot act
                        // on the dialog again.
                        timer.Stop();
                        onShown((T)form);
                        // If onShown has already closed the dialog (for example through its OK
                        // button), it is not closed a second time.
                        if (form.Visible)
                        {
                            form.Close();
                        }
                        return;
                    }
                }
            };
            timer.Start();
            // This blocks until the dialog closes; the timer is disposed only after that.
            showDialog();
            timer.Dispose();
        }
    }
}
