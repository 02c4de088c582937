using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Interface
{
    /// <summary>A Cleaner's column selector as rule processors resolve it by ID.</summary>
    public interface IColumnSelector
    {
        Guid? ID { get; }
    }
}
