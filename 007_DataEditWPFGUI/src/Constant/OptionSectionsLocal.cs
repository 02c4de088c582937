namespace DataEdit.WPFGUI.Constant
    {
    /// <summary>Class that provides a set of local option section names.</summary>
    public class OptionSectionsLocal
        {
        /// <summary>The name of the resource updates option section.</summary>
        public const string ResourceUpdates = "ResourceUpdates";
        }
    }
