/*
 * Base for a storage location that owns an ID, a root path, a display name and a position in its
 * owning collection. Subclasses supply the class, the type name and the two factory methods.
 * Storage and monitor are created on first use and then kept. The name and index are cached until
 * reset, and Dispose releases the monitor.
 */
using DataEdit.Engine.DataLocation.Container.Interface;
using DataEdit.Engine.DataLocation.Location.Constant;
using System;
using System.Xml.Serialization;

using WelmeLio.Core.Common;

using LocationInterface = DataEdit.Engine.DataLocation.Location.Interface;
using DataEdit.Engine.DataLocation.Monitor.Interface;
using DataEdit.Engine.DataLocation.Constant;

namespace DataEdit.Engine.DataLocation.Location.Shared
{
    public abstract class LocationBase<TStorage> : NotificationObject, LocationInterface.ILocation , LocationInterface.ILocationInt
        where TStorage : class, IDeviceStorage
    {
        private bool                _disposedValue;

        private LocationCollection  _ruleElement;
        private Guid                _guidID;

        private string              _rootPath;
        private string              _strName;
        /// <summary>
        /// Cached zero-based position in the owner; null means it must be looked up again.
        /// </summary>
        private int?                _intIndex;

        private TStorage            _storage;
        private IDeviceMonitor   _monitor;

        [XmlIgnore]
        public abstract LocationClass Class     { get; }
        [XmlIgnore]
        public abstract string TypeName         { get; }

        protected abstract TStorage CreateStorage();
        protected abstract IDeviceMonitor CreateMonitor();

        protected LocationBase()
        {
            _guidID     = Guid.NewGuid();
            _rootPath   = string.Empty;
            _strName    = string.Empty;
        }

        protected LocationBase(string rootPath)
        {
            _guidID     = Guid.NewGuid();
            _rootPath   = rootPath.TrimEnd( Common.PathSeparators );
            _strName    = string.Empty;
        }

        /// <summary>
        /// Copies only the root path and name. The copy gets a new ID and has no owner, cached
        /// index, storage or monitor; those are rebuilt when used.
        /// </summary>
        protected LocationBase(LocationBase<TStorage> ruleCopy)
        {
            _guidID     = Guid.NewGuid();
            _rootPath   = ruleCopy._rootPath;
            _strName    = ruleCopy._strName;
        }
        ~LocationBase()
        {
            Dispose(false);
        }  

        /// <summary>
        /// Only an explicit Dispose releases the monitor; the finalizer path just marks the object
        /// disposed. Storage is not disposed here, and calls after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    if(_monitor != null)
                    {
                        _monitor.Dispose();
                        _monitor = null;
                    }
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        [XmlIgnore]
        public int Index
        { 
            get 
            { 
                // SetOwner must have been called first, since the lookup goes through that
                // collection.
                if( _intIndex.HasValue == false ) 
                {
                    _intIndex = _ruleElement.IndexOf(this);
                }

                // The cached zero-based position is returned one-based, so the first item reads 1.
                return _intIndex.GetValueOrDefault() + 1;
            }
        }

        [XmlIgnore]
        public TStorage Storage
        {
            get
            {
                // Created on first read and then kept, so every caller shares one storage object
                // per location.
                if( _storage == null)
                {
                    _storage = CreateStorage();
                }

                return _storage;
            }
        }
        IDeviceStorage LocationInterface.ILocation.Storage => Storage;

        [XmlIgnore]
        public IDeviceMonitor Monitor
        {
            get
            {
                if( _monitor == null )
                {
                    _monitor = CreateMonitor();
                }

                return _monitor;
            }
        }
        IDeviceMonitor LocationInterface.ILocation.Monitor => Monitor;

        public Guid ID 
        {
            get { return _guidID; }
            private set { _guidID = value; }
        }
        public string RootPath 
        {
            get { return _rootPath; }
            private set { SetAndNotify(ref _rootPath, value); }
        }

        public string Name 
        { 
            get         
            {
                // An empty name is replaced by MakeLocationName and stored. Setting Name to empty
                // therefore brings the generated name back on the next read.
                if (string.IsNullOrEmpty( _strName ))
                {
                    _strName = MakeLocationName();
                }

                return _strName;
            }
            set { SetAndNotify(ref _strName, value); }
        }

        protected virtual string MakeLocationName()
        {
            return TypeName + " Location";
        }


        /// <summary>
        /// The base rule only requires a non-empty root path; FileSystemLocation adds a check that
        /// the folder exists.
        /// </summary>
        public virtual bool IsValid()
        {
            return !string.IsNullOrEmpty(_rootPath);
        }

        #region ILocationInt Members

        void LocationInterface.ILocationInt.ResetIndex()
        {
            // Clears the cache and notifies only when an index was cached, so the next read of
            // Index asks the owner again.
            if (_intIndex.HasValue == true)
            {
                _intIndex = null;
                RaisePropertyChanged("Index");
            }
        }

        void LocationInterface.ILocationInt.SetOwner(LocationCollection ruleElement)
        {
            _ruleElement = ruleElement;
        }

        #endregion

    }
}
