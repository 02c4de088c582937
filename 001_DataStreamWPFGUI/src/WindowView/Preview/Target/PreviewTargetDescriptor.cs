/*
 * A target descriptor that sends job output into an in-memory PreviewTable instead of an external
 * destination. Its identity properties return fixed empty values or null, and its setters discard
 * whatever they are given. CreateTarget ignores the group name and log target and builds a new
 * TargetPreview over the same table on every call, so all the targets it creates write into that
 * one table.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Target
{
	public class PreviewTargetDescriptor : ITargetDescriptor
	{
		private readonly PreviewTable _previewTable;

		public PreviewTargetDescriptor(PreviewTable previewTable)
		{
			_previewTable = previewTable;
		}

		public string ID { get => string.Empty; }
		public Guid? ContainerID { get => Guid.Empty; set => '_'.NoOp(); }
		public string Name => string.Empty;
		public string Location => string.Empty;
		public virtual bool SupportPreview => false;
		public virtual bool SupportGroups => false;

		public ITargetContainerDescriptor Container { get => null; set => '_'.NoOp(); }
		public ITargetInstanceDescriptor Profile { get => null; set => '_'.NoOp(); }
		public ILoggerDescriptor Logger { get => null; set => '_'.NoOp(); }

		public string CleanGroupName(string groupName) => groupName;

		public ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
		{
			return new TargetPreview(_previewTable, valueBag);
		}
	}
}
