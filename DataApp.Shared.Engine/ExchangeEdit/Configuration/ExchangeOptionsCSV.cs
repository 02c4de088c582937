namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// How delimited text is examined before it is read: whether the separator is detected from
    /// the text, whether the profile's quote and escape characters are kept, and the largest cell
    /// (in KB) a detected layout may produce.
    /// </summary>
    public class ExchangeOptionsCSV
    {
        public bool AutoDetectEnabled { get; set; }

        public bool UseProfileOpenClose { get; set; }

        public bool UseProfileEscape { get; set; }

        public int MaxCellSize { get; set; }

        public static ExchangeOptionsCSV Default()
        {
            return new ExchangeOptionsCSV()
            {
                AutoDetectEnabled = true,
                UseProfileOpenClose = true,
                UseProfileEscape = false,
                MaxCellSize = 128
            };
        }
    }
}
