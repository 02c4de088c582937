namespace DataApp.Shared.Engine.FormatList.Interface
{
    /// <summary>
    /// How delimited text is written: the quote, separator and escape characters (encoded as
    /// text, a tab as "\t") and whether the first row holds the column names.
    /// </summary>
    public interface IDelimeterDescriptor
    {
        string FieldOpen { get; }

        string FieldClose { get; }

        string FieldSeparate { get; }

        string EscapeCharacter { get; }

        bool FirstRowHeader { get; }
    }
}
