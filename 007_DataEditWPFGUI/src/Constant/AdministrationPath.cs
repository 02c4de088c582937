namespace DataEdit.WPFGUI.Constant
    {
    /// <summary>Class that provides a set of administration setting paths.</summary>
    public class AdministrationPath
        {
        /// <summary>Gets whether resources can be updated.</summary>
        /// <value>True if resource updates are enabled.</value>
        public const string ResourceUpdatesEnable = "Administration/ResourceUpdates/Enable";
        /// <summary>Gets the full pathname of the resource updates root directory.</summary>
        /// <value>The full pathname of the resource updates root directory.</value>
        public const string ResourceUpdatesRootPath = "Administration/ResourceUpdates/RootPath";
        /// <summary>Gets the name of the resource updates profile.</summary>
        /// <value>The name of the resource updates profile.</value>
        public const string ResourceUpdatesProfileName = "Administration/ResourceUpdates/ProfileName";
        /// <summary>Gets the resource updates profile mode.</summary>
        /// <value>The resource updates profile mode.</value>
        public const string ResourceUpdatesProfileMode = "Administration/ResourceUpdates/ProfileMode";
        /// <summary>Gets the resource updates profile hash.</summary>
        /// <value>The resource updates profile hash.</value>
        public const string ResourceUpdatesProfileHash = "Administration/ResourceUpdates/ProfileHash";
        /// <summary>Gets the name of the resource updates command.</summary>
        /// <value>The name of the resource updates command.</value>
        public const string ResourceUpdatesCommandName = "Administration/ResourceUpdates/CommandName";
        /// <summary>Gets the resource updates command mode.</summary>
        /// <value>The resource updates command mode.</value>
        public const string ResourceUpdatesCommandMode = "Administration/ResourceUpdates/CommandMode";
        /// <summary>Gets the resource updates command hash.</summary>
        /// <value>The resource updates command hash.</value>
        public const string ResourceUpdatesCommandHash = "Administration/ResourceUpdates/CommandHash";
        }
    }
