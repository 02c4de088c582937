using System;
using System.ComponentModel;
using DataEdit.Engine.DataLocation.Container.Interface;
using DataEdit.Engine.DataLocation.Monitor.Interface;

namespace DataEdit.Engine.DataLocation.Location.Interface
{
    /// <summary>
    /// Used to share data more explicitly to the outside world
    /// </summary>
    public interface ILocation : INotifyPropertyChanged, IDisposable
    {
        /// <summary>Gets identifier</summary>
        Guid ID { get; }
        /// <summary>Gets the folder location</summary>
        string RootPath { get; }
        /// <summary>Gets the name</summary>
        string Name { get; }

        /// <summary>Gets the storage interface</summary>
        IDeviceStorage Storage { get; }
        /// <summary>Gets the monitor interface</summary>
        IDeviceMonitor Monitor { get; }

        /// <summary>
        /// Reports whether the location can be used at present.
        /// </summary>
        bool IsValid();
    }

    /// <summary>
    /// Used to share more data internally
    /// </summary>
    internal interface ILocationInt : IDisposable
    {
        /// <summary>Reset the reference count</summary>
        void ResetIndex();
        /// <summary>Set the owning collection</summary>
        void SetOwner(LocationCollection ruleElement);
    }
}
