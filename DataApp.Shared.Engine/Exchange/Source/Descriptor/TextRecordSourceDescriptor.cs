/*
 * Builds the reader for token, XML, JSON and HTML-table text items. It picks the reader from the
 * runtime type of the profile it was given.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.Shared;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>A text item read by token, XML, JSON or HTML table profile (the reader follows the instance's type).</summary>
    public class TextRecordSourceDescriptor : TextSourceDescriptor
    {
        public TextRecordSourceDescriptor(ISourceContainerDescriptor container, TextSourceInstance instance, String location, String name)
            : base(container, instance, location, name)
        {
        }

        public TextSourceInstance Instance => TextInstance;

        public override ISource CreateSource(ILogTarget logTarget)
        {
            // Each profile class derives directly from TextSourceInstance, so at most one case can
            // match.
            switch (TextInstance)
            {
                case TokenSourceInstance token:
                    return new SourceToken(this, token);
                case XMLSourceInstance xml:
                    return new SourceXML(this, xml);
                case JSONSourceInstance json:
                    return new SourceJSON(this, json);
                case HTMLTableSourceInstance html:
                    return new SourceHTMLTable(this, html);
                // A plain TextSourceInstance or a CSVSourceInstance lands here. A null profile
                // throws with a null message.
                default:
                    throw new NotSupportedException(TextInstance?.GetType().Name);
            }
        }
    }
}
