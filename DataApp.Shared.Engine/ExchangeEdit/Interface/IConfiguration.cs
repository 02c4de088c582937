using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// How a table is read from or written to its storage; every format knows whether the first
    /// line holds the column names.
    /// </summary>
    public interface IConfiguration : ICloneable
    {
        bool HasHeader { get; set; }
    }
}
