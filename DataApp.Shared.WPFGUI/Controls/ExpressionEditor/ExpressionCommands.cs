using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.Controls.ExpressionEditor
{
    /// <summary>
    /// The commands of an expression editor: insert a function (the parameter names it) and insert
    /// a column reference (the parameter is the column, or Index, Prev or Next for column 1 or
    /// the column before or after the one filled).
    /// </summary>
    public static class ExpressionCommands
    {
        public static readonly RoutedUICommand InsertCommand = new RoutedUICommand("Insert Function", nameof(InsertCommand), typeof(ExpressionCommands));

        public static readonly RoutedUICommand InsertVariable = new RoutedUICommand("Insert Variable", nameof(InsertVariable), typeof(ExpressionCommands));
    }
}
