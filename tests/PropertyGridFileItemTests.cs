/*
 * Checks that the property-grid editor for station values opens FrmStation, lets the user enter an
 * ID and name, and returns them as "ID:name". A minimal editor-service provider shows the dialog
 * modally. WhileModal fills the dialog's text boxes and clicks OK while EditValue is waiting on
 * it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;
using Zenrolor.Gui.Edit.Dialog;

namespace Zenrolor.Controls.Compressor.Tests
{
    public class PropertyGridFileItemTests
    {
        /// <summary>
        /// 属性表提供的编辑服务
        /// </summary>
        private class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public object GetService(Type serviceType)
            {
                // The editor asks only for IWindowsFormsEditorService; any other service type gets
                // null.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void CloseDropDown()
            {
            }

            public void DropDownControl(Control control)
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // Shows the dialog for real, so its modal message loop runs and the WhileModal
                // timer can reach the form.
                return dialog.ShowDialog();
            }
        }

        [Fact]
        public void EditValue_ReturnsIdAndNameEnteredInFrmStation()
        {
            object result = null;

            TestWords.WhileModal<FrmStation>(delegate(FrmStation form)
            {
                TestWords.Find<TextBox>(form).Single(t => t.Name == "txtStationID").Text = "2";
                TestWords.Find<TextBox>(form).Single(t => t.Name == "txtStationName").Text = "气密检测";
                TestWords.Find<Button>(form).Single(b => b.Name == "btnOK").PerformClick();
            }, delegate { result = new PropertyGridFileItem().EditValue(null, new EditorService(), "1:壳体压装"); });

            Assert.Equal("2:气密检测", result);
        }
    }
}
