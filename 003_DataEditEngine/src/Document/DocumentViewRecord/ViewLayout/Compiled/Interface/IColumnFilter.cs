/*
 * Defines the single test that each compiled column-name filter answers.
 */
namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface
{
    public interface IColumnFilter
    {
        bool IsMatch(string columnName);
    }
}
