/*
 * Describes a text output and picks its writer from the runtime type of the profile. Each of the
 * five handled profile subclasses maps to its own writer, which receives this descriptor so it can
 * reach the container, the location and the group item name. Unlike the SQL descriptor, the raw
 * group name is passed on here.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    /// <summary>A text output in token, HTML, XML, JSON or text template format (the writer follows the profile's type).</summary>
    public class TextRecordTargetDescriptor : TargetDescriptorBase<TextTargetInstance>
    {
        public TextRecordTargetDescriptor(ITargetContainerDescriptor container, TextTargetInstance profile, String location, String name)
            : base(container, profile, location, name)
        {
        }

        public override ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            // The pattern match tests the profile's concrete type. A profile that is none of the
            // five listed subclasses, such as a plain TextTargetInstance or a
            // CSVTargetInstanceDescriptor, matches no case and reaches default.
            switch (Profile)
            {
                case TokenTargetInstance token:
                    return new TargetToken(this, token, groupName, valueBag, logTarget);
                case HTMLTargetInstance html:
                    return new TargetHTML(this, html, groupName, valueBag, logTarget);
                case XMLTargetInstance xml:
                    return new TargetXML(this, xml, groupName, valueBag, logTarget);
                case JSONTargetInstance json:
                    return new TargetJSON(this, json, groupName, valueBag, logTarget);
                case TextTemplateTargetInstance template:
                    return new TargetTextTemplate(this, template, groupName, valueBag, logTarget);
                default:
                    // For a null profile the null-conditional yields null, so the exception is
                    // thrown with a null message.
                    throw new NotSupportedException(Profile?.GetType().Name);
            }
        }
    }
}
