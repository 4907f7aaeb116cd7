// Stand-in for the Zalvetor.Logger logging library: each line goes to a text writer, standard error
// unless told otherwise.
using System;
using System.IO;

namespace Zalvetor.Logger
{
    public interface ILogger
    {
        void WriteDebug(string format, params object[] args);
        void WriteInfo(string format, params object[] args);
        void WriteError(string format, params object[] args);
    }

    public class TextLogger : ILogger
    {
        private readonly TextWriter _writer;

        public TextLogger(TextWriter writer)
        {
            _writer = writer;
        }

        public void WriteDebug(string format, params object[] args) => Write("DEBUG", format, args);
        public void WriteInfo(string format, params object[] args) => Write("INFO", format, args);
        public void WriteError(string format, params object[] args) => Write("ERROR", format, args);

        private void Write(string level, string format, object[] args)
        {
            // A message without arguments is written as it is, braces and all.
            var text = args == null || args.Length == 0 ? format : string.Format(format, args);
            lock (_writer)
            {
                _writer.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {text}");
            }
        }
    }

    /// <summary>The process-wide logger for code that has none handed to it.</summary>
    public static class LoggerService
    {
        private static readonly ILogger Logger = new TextLogger(Console.Error);

        public static void WriteInfo(string format, params object[] args) => Logger.WriteInfo(format, args);
    }
}
