// Replacement for the framework's CSV quoting choice (WelmeLio.Core.TextTable.Shared); the names its callers use.
namespace WelmeLio.Core.TextTable.Shared
{
    /// <summary>
    /// When a written field is put between the enclosure characters: only when its text needs it
    /// (Automatic and SurroundFieldsAsNeeded), or always.
    /// </summary>
    public enum CSVQuoteMode
    {
        SurroundFieldsAsNeeded = 0,
        AlwaysSurroundFields = 1,
        Automatic = 2
    }
}
