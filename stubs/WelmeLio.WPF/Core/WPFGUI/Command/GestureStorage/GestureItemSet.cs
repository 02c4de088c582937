// Replacement for the framework's keyboard shortcut store (WelmeLio.Core.WPFGUI.Command.GestureStorage); called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Command.GestureStorage
{
    /// <summary>
    /// The keyboard shortcuts of a set of routed commands, by command name. It is read from the
    /// commands (FromCommands) or a JSON file (FromFile), edited, written back to the commands'
    /// input gestures (ToCommands) and saved (ToFile). A validity check, when given, keeps out
    /// shortcuts that may not be used.
    /// </summary>
    public class GestureItemSet
    {
        private sealed class StoredGesture
        {
            public Key Key { get; set; }

            public ModifierKeys Modifiers { get; set; }
        }

        private readonly Dictionary<string, List<GestureItem>> _gestures = new Dictionary<string, List<GestureItem>>();
        private readonly Func<Key, ModifierKeys, bool> _isValid;

        public GestureItemSet()
        {
        }

        public GestureItemSet(Func<Key, ModifierKeys, bool> isValid)
        {
            _isValid = isValid;
        }

        /// <summary>The number of commands that have shortcuts in the set.</summary>
        public int Count => _gestures.Count;

        public void Clear()
        {
            _gestures.Clear();
        }

        /// <summary>Adds the shortcut to the command (refused when the validity check rejects it).</summary>
        public GestureItemSet SetGesture(RoutedCommand command, Key key, ModifierKeys modifiers = ModifierKeys.None)
        {
            if (_isValid != null && !_isValid(key, modifiers))
            {
                return this;
            }
            var list = List(command.Name);
            var gesture = new GestureItem(key, modifiers);
            if (!list.Contains(gesture))
            {
                list.Add(gesture);
            }
            return this;
        }

        /// <summary>Copies of the command's shortcuts.</summary>
        public List<GestureItem> GetGestures(RoutedCommand command)
        {
            return _gestures.TryGetValue(command.Name, out var list) ? list.Select(g => new GestureItem(g)).ToList() : new List<GestureItem>();
        }

        /// <summary>
        /// Replaces the command's shortcuts (empty ones dropped; with filterUsable, those the
        /// validity check rejects too); true when they changed.
        /// </summary>
        public bool SetGestures(RoutedCommand command, IEnumerable<GestureItem> gestures, bool filterUsable)
        {
            var list = gestures
                .Where(g => g != null && !g.IsEmpty && (!filterUsable || _isValid == null || _isValid(g.Key, g.Modifiers)))
                .Distinct()
                .Select(g => new GestureItem(g))
                .ToList();
            var old = _gestures.TryGetValue(command.Name, out var existing) ? existing : new List<GestureItem>();
            if (old.SequenceEqual(list))
            {
                return false;
            }
            _gestures[command.Name] = list;
            return true;
        }

        /// <summary>Takes the shortcuts of the other set: for its commands (overwrite), or only for commands without any.</summary>
        public void UpdateFrom(GestureItemSet other, bool overwrite)
        {
            if (other == null)
            {
                return;
            }
            foreach (var pair in other._gestures)
            {
                if (overwrite || !_gestures.ContainsKey(pair.Key))
                {
                    _gestures[pair.Key] = pair.Value.Select(g => new GestureItem(g)).ToList();
                }
            }
        }

        /// <summary>The key shortcuts the commands have now.</summary>
        public static GestureItemSet FromCommands(IEnumerable<RoutedCommand> commands)
        {
            var set = new GestureItemSet();
            foreach (var command in commands)
            {
                foreach (KeyGesture gesture in command.InputGestures.OfType<KeyGesture>())
                {
                    set.SetGesture(command, gesture.Key, gesture.Modifiers);
                }
            }
            return set;
        }

        /// <summary>
        /// Gives each listed command that the set holds its shortcuts; returns how many commands
        /// changed (0 when there is no set).
        /// </summary>
        public static int ToCommands(GestureItemSet set, IEnumerable<RoutedCommand> commands)
        {
            if (set == null)
            {
                return 0;
            }

            int changes = 0;
            foreach (var command in commands)
            {
                if (!set._gestures.TryGetValue(command.Name, out var list))
                {
                    continue;
                }

                var current = command.InputGestures.OfType<KeyGesture>().Select(g => new GestureItem(g.Key, g.Modifiers)).ToList();
                if (current.SequenceEqual(list))
                {
                    continue;
                }

                command.InputGestures.Clear();
                foreach (var gesture in list)
                {
                    try
                    {
                        command.InputGestures.Add(new KeyGesture(gesture.Key, gesture.Modifiers));
                    }
                    catch (NotSupportedException)
                    {
                        // A key without modifiers that WPF does not take as a gesture is skipped.
                    }
                }
                changes++;
            }
            return changes;
        }

        public static GestureItemSet FromFile(string fileName)
        {
            var stored = JsonSerializer.Deserialize<Dictionary<string, List<StoredGesture>>>(File.ReadAllText(fileName))
                         ?? new Dictionary<string, List<StoredGesture>>();
            var set = new GestureItemSet();
            foreach (var pair in stored)
            {
                set._gestures[pair.Key] = pair.Value.Select(g => new GestureItem(g.Key, g.Modifiers)).ToList();
            }
            return set;
        }

        /// <summary>Writes the set as JSON (indented when asked).</summary>
        public static void ToFile(GestureItemSet set, string fileName, bool indented)
        {
            var stored = set._gestures.ToDictionary(
                pair => pair.Key,
                pair => pair.Value.Select(g => new StoredGesture { Key = g.Key, Modifiers = g.Modifiers }).ToList());
            var directory = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(fileName, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = indented }));
        }

        private List<GestureItem> List(string name)
        {
            if (!_gestures.TryGetValue(name, out var list))
            {
                list = new List<GestureItem>();
                _gestures[name] = list;
            }
            return list;
        }
    }
}
