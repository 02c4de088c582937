// Replacement for the framework's log sink list (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    /// <summary>The sinks a log writes to.</summary>
    public class LogSinkCollection
    {
        private readonly List<ILogSink> _sinks = new List<ILogSink>();

        public void Add(ILogSink sink)
        {
            lock (_sinks)
            {
                _sinks.Add(sink);
            }
        }

        /// <summary>Removes every sink, disposing them when dispose is true.</summary>
        public void Clear(Boolean dispose)
        {
            List<ILogSink> removed;
            lock (_sinks)
            {
                removed = new List<ILogSink>(_sinks);
                _sinks.Clear();
            }
            if (dispose)
            {
                removed.ForEach(s => s.Dispose());
            }
        }

        internal ILogSink[] ToArray()
        {
            lock (_sinks)
            {
                return _sinks.ToArray();
            }
        }
    }
}
