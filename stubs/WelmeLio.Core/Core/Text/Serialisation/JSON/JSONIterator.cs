// Replacement for the framework's streaming JSON reader (WelmeLio.Core.Text.Serialisation.JSON), built on System.Text.Json; called members only.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace WelmeLio.Core.Text.Serialisation.JSON
{
    /// <summary>
    /// Reads JSON node by node. NodeStack.Path names the property names down to the current node
    /// joined by '/'; array items add no name, so every item of "results" reads as "results/name".
    /// </summary>
    public class JSONIterator
    {
        private readonly byte[] _data;
        private JsonReaderState _state;
        private int _consumed;
        private readonly List<string> _names = new List<string>();
        private string _pendingName;

        public JSONIterator(TextReader source)
        {
            _data = Encoding.UTF8.GetBytes(source.ReadToEnd());
            _state = new JsonReaderState(new JsonReaderOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
        }

        public JSONNode Node { get; } = new JSONNode();

        public JSONNodeStack NodeStack { get; } = new JSONNodeStack();

        /// <summary>Moves to the next node; false at the end of the text or at malformed JSON.</summary>
        public bool Read()
        {
            Utf8JsonReader reader = new Utf8JsonReader(new System.ReadOnlySpan<byte>(_data, _consumed, _data.Length - _consumed), true, _state);
            try
            {
                if (!reader.Read())
                {
                    return false;
                }
            }
            catch (JsonException)
            {
                return false;
            }
            _consumed += (int)reader.BytesConsumed;
            _state = reader.CurrentState;

            switch (reader.TokenType)
            {
                case JsonTokenType.PropertyName:
                    _pendingName = reader.GetString();
                    Set(NodeType.Property, _pendingName, false);
                    break;
                case JsonTokenType.StartObject:
                case JsonTokenType.StartArray:
                    _names.Add(_pendingName);
                    _pendingName = null;
                    Set(reader.TokenType == JsonTokenType.StartObject ? NodeType.ObjectStart : NodeType.ArrayStart, null, false);
                    break;
                case JsonTokenType.EndObject:
                case JsonTokenType.EndArray:
                    Set(reader.TokenType == JsonTokenType.EndObject ? NodeType.ObjectEnd : NodeType.ArrayEnd, null, false);
                    _names.RemoveAt(_names.Count - 1);
                    break;
                default:
                    string value = reader.TokenType == JsonTokenType.String ? reader.GetString()
                        : reader.TokenType == JsonTokenType.Null ? string.Empty
                        : Encoding.UTF8.GetString(reader.ValueSpan);
                    Set(NodeType.Value, value, true);
                    _pendingName = null;
                    break;
            }
            return true;
        }

        private void Set(NodeType type, string value, bool withPending)
        {
            Node.Type = type;
            Node.Value = value;
            List<string> path = new List<string>();
            foreach (string name in _names)
            {
                if (!string.IsNullOrEmpty(name)) { path.Add(name); }
            }
            if (withPending && !string.IsNullOrEmpty(_pendingName)) { path.Add(_pendingName); }
            NodeStack.Path = string.Join("/", path);
        }
    }

    public class JSONNode
    {
        public NodeType Type { get; internal set; }

        public string Value { get; internal set; }
    }

    public class JSONNodeStack
    {
        public string Path { get; internal set; } = string.Empty;
    }
}
