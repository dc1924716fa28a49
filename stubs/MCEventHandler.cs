// 替身：面板运行时的动作执行器（Zenrolor.Gui.Common）。运行时不可得，此处按控件的动作列表执行动作。
using System;
using System.Collections.Generic;
using System.Reflection;
using Zenrolor.Controls.Base;

namespace Zenrolor.Gui.Common
{
    public class MCEventHandler
    {
        /// <summary>
        /// 执行 sender 的 eventName+"ActionList" 中的全部动作
        /// </summary>
        public void ExecuteAction(object sender, EventArgs e, string eventName)
        {
            PropertyInfo property = sender.GetType().GetProperty(eventName + "ActionList");
            List<DesignAction> actions = property == null ? null : property.GetValue(sender, null) as List<DesignAction>;
            if (actions == null)
            {
                return;
            }
            foreach (DesignAction action in actions)
            {
                if (action.Handler != null)
                {
                    action.Handler(sender, e);
                }
            }
        }
    }
}
