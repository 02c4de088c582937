namespace DataApp.Shared.Engine.Constant
{
    /// <summary>
    /// How updated resources (data profiles, command gestures) are taken into the local ones.
    /// </summary>
    public enum ImportMergeMode
    {
        /// <summary>Add the entries that are new.</summary>
        Add,

        /// <summary>Add only the entries that are new (the resource update task's mode).</summary>
        ADD_NEW_ONLY,

        /// <summary>Merge the update into the last session's entries.</summary>
        Merge,

        /// <summary>Overwrite the entries of the same name.</summary>
        OverwriteSame,

        /// <summary>Take the update as it is, in place of the local entries.</summary>
        TrustFile
    }
}
