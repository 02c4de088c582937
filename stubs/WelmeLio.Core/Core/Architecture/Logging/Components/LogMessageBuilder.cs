// Replacement for the framework's log message builder (WelmeLio.Core.Architecture.Logging.Components); called members only.
using System;
using System.Text;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    /// <summary>
    /// Builds one log entry piece by piece; AppLog.Output.Write sends it to the sinks.
    /// </summary>
    public class LogMessageBuilder
    {
        private readonly StringBuilder _text = new StringBuilder();

        public LogMessageBuilder(String category, MessageType messageType)
        {
            Category = category;
            MessageType = messageType;
        }

        public String Category { get; }

        public MessageType MessageType { get; }

        public Exception Error { get; private set; }

        public String Text => _text.ToString();

        public void Write(Object value)
        {
            _text.Append(value);
        }

        public void WriteLine(Object value)
        {
            _text.Append(value).AppendLine();
        }

        public void WriteSeparatorLine()
        {
            _text.AppendLine();
        }

        public void WriteException(Exception exception)
        {
            Error = exception;
            _text.Append(exception?.Message);
        }
    }
}
