/*
 * Groups cell-operation items in a collection view by the column selector of the rule each item
 * wraps. Other item types, or items with no model, get a null group name.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.ComponentModel;
using System.Globalization;

namespace DataStream.WPFGUI.WindowView.Main.Converters
{
  public class RuleOperationCellColumnDescriptor : GroupDescription
  {
    public override object GroupNameFromItem(object item, int level, CultureInfo culture)
    {
      return (item as ItemSelect<RuleOperationCell_Base>)?.Model?.ColumnSelector;
    }
  }
}
