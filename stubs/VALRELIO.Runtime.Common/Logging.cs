// Stand-in for the maker's runtime library VALRELIO.Runtime.Common (logging), which can't be had:
// only the members the services call; each line goes, with its level, to standard error.
using System;

namespace VALRELIO.Runtime.Common.Logging
{
    public enum LogLevel
    {
        Debug,
        Message
    }

    public delegate void FormatMessageHandler(string format, params object[] args);

    public interface IGTPLog
    {
        void WriteTraceLog(LogLevel level, Action<FormatMessageHandler> formatMessageCallback);
        void WriteExceptionLog(Exception ex, string message);
    }

    public static class VALRELIOLogManager
    {
        public static IGTPLog GetLogger(Type type)
        {
            return new StandardErrorLog(type.FullName);
        }

        private class StandardErrorLog : IGTPLog
        {
            private readonly string name;

            public StandardErrorLog(string name)
            {
                this.name = name;
            }

            public void WriteTraceLog(LogLevel level, Action<FormatMessageHandler> formatMessageCallback)
            {
                formatMessageCallback((format, args) => Write(level.ToString(), string.Format(format, args)));
            }

            public void WriteExceptionLog(Exception ex, string message)
            {
                Write("Exception", message + Environment.NewLine + ex);
            }

            private void Write(string level, string text)
            {
                Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}: {3}", DateTime.Now, level, name, text);
            }
        }
    }
}
