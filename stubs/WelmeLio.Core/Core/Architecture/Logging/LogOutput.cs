// Replacement for the framework's application log output (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.Architecture.Logging.Components;

namespace WelmeLio.Core.Architecture.Logging
{
    /// <summary>Hands each message to every sink.</summary>
    public class LogOutput
    {
        public LogSinkCollection Sinks { get; } = new LogSinkCollection();

        public void Write(String message)
        {
            Write(MessageType.Note, null, null, message, null);
        }

        public void Write(LogMessageBuilder message)
        {
            Write(message.MessageType, message.Category, null, message.Text, message.Error);
        }

        public void WriteError(String category, Exception value)
        {
            Write(MessageType.Error, category, null, value?.Message, value);
        }

        public void WriteError(String category, String source, Exception value)
        {
            Write(MessageType.Error, category, source, value?.Message, value);
        }

        public void Write(MessageType type, String category, String source, String message, Exception error)
        {
            foreach (ILogSink sink in Sinks.ToArray())
            {
                sink.Write(type, category, source, message, error);
            }
        }
    }
}
