/*
 * Points to a database whose tables are the source items.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Data.Persistance.Management;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container
{
    /// <summary>Items are tables of a database.</summary>
    public class SQLSourceContainer : ISourceContainerDescriptor
    {
        public Guid? ContainerID { get; set; }

        public DataSource DataSource { get; set; }
    }
}
