namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface
{
    public interface IColumnFilter
    {
        bool IsMatch(string columnName);
    }
}
