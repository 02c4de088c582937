/*
 * Loads and saves the program's cleaner commands as a JSON list of flat records, each holding the
 * cleaner file, the gesture's key and modifiers, and the scope. FromFile turns records into
 * commands and then clears the changed flag. After that, only later adds, removes or moves mark
 * the collection as changed, until ResetChanged is called again. ToFile maps commands back to
 * records and can drop those whose cleaner file no longer exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using ChangeAction = WelmeLio.Core.Collections.Constant.CollectionChangeAction;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind
{
    /// <summary>
    /// The cleaner commands of the program, kept in a JSON file beside its gestures.
    /// </summary>
    public class CleanerCommandCollection : SyncableIndexedNotify<CleanerCommand>
    {
        private bool _changed;

        /// <summary>True once a command was added, removed or moved since the last reset.</summary>
        public bool HasChanged()
        {
            return _changed;
        }

        public void ResetChanged()
        {
            _changed = false;
        }

        /// <summary>
        /// Both overloads set the flag, covering single-index changes and two-index ones such as
        /// moves.
        /// </summary>
        protected override void OnCollectionChanged(ChangeAction changeAction, int intIndex)
        {
            _changed = true;
            base.OnCollectionChanged(changeAction, intIndex);
        }

        protected override void OnCollectionChanged(ChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            _changed = true;
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        /// <summary>Replaces the commands with copies of the given ones (their own gestures, not shared).</summary>
        public void SetFromCopy(IEnumerable<CleanerCommand> commands)
        {
            // Each copy gets its own GestureItem, so editing a copy's gesture leaves the source
            // command's gesture untouched.
            Load(commands.Select(command => new CleanerCommand()
            {
                FileName = command.FileName,
                Gesture = new GestureItem(command.Gesture),
                Scope = command.Scope
            }).ToList());
        }

        /// <summary>The commands whose cleaner file exists.</summary>
        public IEnumerable<CleanerCommand> ValidCommands()
        {
            // ToList takes a snapshot, and IsValid checks the disk at this call, so a file deleted
            // later still stays in the result.
            return this.Where(command => command.IsValid).ToList();
        }

        /// <summary>Reads the commands saved in the file.</summary>
        public static CleanerCommandCollection FromFile(string fileName)
        {
            List<CleanerCommandRecord> records;
            // The true flag lets a byte order mark override UTF-8, so a UTF-16 file with a mark
            // still reads correctly.
            using (TextReader reader = new StreamReader(fileName, Encoding.UTF8, true))
            {
                records = JSON.DecodeFrom<List<CleanerCommandRecord>>(reader);
            }

            var commands = new CleanerCommandCollection();
            // A file holding JSON null decodes to null and yields an empty collection.
            foreach (CleanerCommandRecord record in records ?? new List<CleanerCommandRecord>())
            {
                commands.Add(new CleanerCommand()
                {
                    FileName = record.FileName,
                    Gesture = new GestureItem(record.Key, record.Modifiers),
                    Scope = record.Scope
                });
            }

            // Adding the loaded commands raised change events, so clearing here makes a fresh load
            // report no changes.
            commands.ResetChanged();
            return commands;
        }

        /// <summary>Writes the commands to the file; only the valid ones when asked.</summary>
        public static void ToFile(CleanerCommandCollection commands, string fileName, bool validOnly)
        {
            // With validOnly false, every command is written, including ones whose cleaner file is
            // missing.
            List<CleanerCommandRecord> records = commands
                .Where(command => !validOnly || command.IsValid)
                .Select(command => new CleanerCommandRecord()
                {
                    FileName = command.FileName,
                    Key = command.Gesture.Key,
                    Modifiers = command.Gesture.Modifiers,
                    Scope = command.Scope
                })
                .ToList();

            // GetFullPath gives a bare relative name its folder; GetDirectoryName of the bare name
            // would be empty, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            // False overwrites any earlier file instead of appending to it.
            using (TextWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                JSON.EncodeTo(records, writer);
            }
        }

        /// <summary>One command as the file keeps it.</summary>
        public class CleanerCommandRecord
        {
            public string FileName { get; set; }

            /// <summary>
            /// The gesture is stored split into Key and Modifiers, and FromFile rebuilds it from
            /// these two.
            /// </summary>
            public Key Key { get; set; }

            public ModifierKeys Modifiers { get; set; }

            public CommandScope Scope { get; set; }
        }
    }
}
