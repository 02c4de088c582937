/*
 * Opens one text item through the descriptor's stream container and gives subclasses a TextWriter
 * for it, then closes or removes that item when the run ends. A subclass's Open calls OpenWriter
 * before writing through Writer, and its Close calls CloseWriter last. The _writer field is the
 * state shared between these calls. The encoding comes from the value bag's source encoding when
 * the instance asks for it, and otherwise from the instance's encoding settings. CleanCell and
 * LineBreakText turn the instance's line-break formats into the text actually written.
 */
using System;
using System.IO;
using System.Text;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// A target written as a text item: opens the item through its container with the encoding
    /// the profile asks for (or the source's), and removes it again when the run fails.
    /// </summary>
    public abstract class TargetTextBase : TargetBase
    {
        private readonly TargetDescriptorBase _descriptor;
        private readonly TextTargetInstance _instance;
        /// <summary>
        /// Null before OpenWriter and again after CloseWriter, so a second CloseWriter call, or one
        /// made without an open, does nothing.
        /// </summary>
        private TextWriter _writer;
        /// <summary>
        /// Kept from OpenWriter so that a failed run deletes the same item it created.
        /// </summary>
        private String _itemName;

        protected TargetTextBase(TargetDescriptorBase descriptor, TextTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(groupName, valueBag, logTarget)
        {
            _descriptor = descriptor;
            _instance = instance;
        }

        protected TextWriter Writer => _writer;

        /// <summary>
        /// Converted from the instance's format on every read, so each record or trailing line uses
        /// the profile's row break.
        /// </summary>
        protected String LineBreakText => LineBreak.FormatToString(_instance.LineSeperator);

        /// <summary>Line breaks inside a cell are written as the profile's cell separator.</summary>
        protected String CleanCell(String value)
        {
            // Fast path: text without CR or LF is returned unchanged, and null becomes an empty
            // string.
            if (value == null || value.IndexOfAny(new[] { '\r', '\n' }) < 0)
            {
                return value ?? String.Empty;
            }
            // CRLF is folded first so it counts as one break, not two. For example "a\r\nb\rc"
            // becomes "a\nb\nc", and then each "\n" becomes the cell-separator text.
            return value.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", LineBreak.FormatToString(_instance.CellSeperator));
        }

        protected void OpenWriter()
        {
            // Only containers that hand out streams can hold text; any other container throws
            // before anything is created.
            ITargetStreamContainer container = _descriptor.Container as ITargetStreamContainer;
            if (container == null)
            {
                throw new NotSupportedException(String.Format("'{0}' can not be written as text", _descriptor.Name));
            }
            // The item name is derived from this target's group name.
            _itemName = _descriptor.GroupItemName(GroupName);
            // The StreamWriter owns the container's stream, so disposing the writer also closes
            // that stream.
            _writer = new StreamWriter(container.CreateStream(_descriptor.Location, _itemName), CreateEncoding());
            Log(String.Format("Writing '{0}'", _itemName));
        }

        /// <summary>Closes the item; a failed run removes it.</summary>
        protected void CloseWriter(Boolean bSuccessful)
        {
            if (_writer == null)
            {
                return;
            }
            // The extra closing line break is written only on success.
            if (bSuccessful && _instance.AppendExtraLine)
            {
                _writer.Write(LineBreakText);
            }
            // Disposing flushes and closes the stream before the container is asked to delete a
            // failed item.
            _writer.Dispose();
            _writer = null;
            if (!bSuccessful)
            {
                ((ITargetStreamContainer)_descriptor.Container).Delete(_descriptor.Location, _itemName);
            }
        }

        private Encoding CreateEncoding()
        {
            // The source encoding is used only when the value bag holds an actual Encoding object
            // under "Text-Encoding"; anything else falls through to the configured encoding.
            if (_instance.UseSourceEncoding && ValueBag["Text-Encoding"] is Encoding sourceEncoding)
            {
                return sourceEncoding;
            }
            return TextFileEncoding.CreateEncoding(_instance.Encoding, _instance.EncodingSpecific);
        }
    }
}
