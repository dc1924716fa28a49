// 替身：日志库（ICSharpCode.Core 的 LoggingService），NuGet 上没有。每条日志写到控制台。
using System;

namespace ICSharpCode.Core
{
    public static class LoggingService
    {
        public static void Debug(object message)
        {
            Write("DEBUG", message);
        }

        public static void Info(object message)
        {
            Write("INFO", message);
        }

        public static void Error(object message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, object message)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + message);
        }
    }
}
