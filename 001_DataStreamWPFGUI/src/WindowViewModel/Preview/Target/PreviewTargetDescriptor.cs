/*
 * Target descriptor that sends job output into an in-memory PreviewTable. Its ID, name and
 * location return empty strings, ContainerID returns Guid.Empty, and the other descriptors return
 * null. Their setters discard whatever is assigned, and preview and group support report false.
 * CreateTarget ignores the group name and log target, so every target it makes writes into the
 * same table.
 */
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataStream.WPFGUI.WindowViewModel.Preview.Target;

public class PreviewTargetDescriptor : ITargetDescriptor, IIdenifiable<string>
{
    private readonly PreviewStore.PreviewTable _previewTable;

    public PreviewTargetDescriptor(PreviewStore.PreviewTable previewTable) => _previewTable = previewTable;

    public string ID => string.Empty;

    public Guid? ContainerID
    {
        get => Guid.Empty;
        set { }
    }

    public string Name => string.Empty;

    public string Location => string.Empty;

    public virtual bool SupportPreview => false;

    public virtual bool SupportGroups => false;

    public ITargetContainerDescriptor? Container
    {
        get => null;
        set { }
    }

    public ITargetInstanceDescriptor? Profile
    {
        get => null;
        set { }
    }

    public ILoggerDescriptor? Logger
    {
        get => null;
        set { }
    }

    public string CleanGroupName(string groupName) => groupName;

    public ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget? logTarget)
        => new TargetPreview(_previewTable, valueBag);
}
