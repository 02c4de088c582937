namespace DataEdit.WPFGUI.Constant
    {
    /// <summary>The categories of option entries; each name is the first part of its settings' keys.</summary>
    public enum OptionEntryCategories
        {
        /// <summary>The appearance settings (window mode, colours, grid defaults and fonts).</summary>
        Appearance
        }
    }
