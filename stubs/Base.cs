// 替身：面板运行时的控件契约（Zenrolor.Controls.Base）。运行时不可得，此处只给出控件库用到的部分。
using System;
using System.ComponentModel;

namespace Zenrolor.Controls.Base
{
    /// <summary>
    /// 面板控件，运行时经此接口给控件的 MCValue 赋值
    /// </summary>
    public interface IBaseControl
    {
        object MCValue { get; set; }
    }

    /// <summary>
    /// 受权限控制的面板控件
    /// </summary>
    public interface IPurviewControl
    {
    }

    /// <summary>
    /// 设计器为控件事件配置的动作，Handler 由动作执行器调用
    /// </summary>
    public class DesignAction
    {
        public EventHandler Handler { get; set; }
    }

    /// <summary>
    /// 数据连接
    /// </summary>
    public class MCDataSource
    {
    }

    /// <summary>
    /// 数据库操作类型
    /// </summary>
    public enum DbOptionTypes
    {
        None
    }

    /// <summary>
    /// 数据连接的属性编辑转换器
    /// </summary>
    public class DataSourceConverter : StringConverter
    {
    }
}
