using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Interface
{
    /// <summary>A Cleaner's row selector as rule processors resolve it by ID.</summary>
    public interface IRowSelector
    {
        Guid? ID { get; }

        Boolean SetGroupName { get; }

        String GroupName { get; }
    }
}
