/*
 * Property-grid editor that picks a station through the FrmStation dialog. When the dialog returns
 * OK, the property receives StationID and StationName joined by a colon. In every other case the
 * old value is kept.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Zenrolor.Gui.Edit.Dialog;

namespace Zenrolor.Controls.Compressor
{
    public class PropertyGridFileItem : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(
        System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(
        ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // UITypeEditor must use an object "provider" when calling EditValue,
            // Use this object to get a pointer to the edit svc at run-time
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));

            if (edSvc != null)
            {
                using (FrmStation fileDlg = new FrmStation())
                {
                    if (fileDlg.ShowDialog().Equals(DialogResult.OK))
                    {
                        // For example, ID 12 and name Press give "12:Press".
                        return fileDlg.StationID+":"+fileDlg.StationName;
                    }
                }
            }


            return value;
        }

    }
}
