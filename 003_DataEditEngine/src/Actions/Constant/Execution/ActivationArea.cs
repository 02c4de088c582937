/*
 * Interface areas an action can name for activation, with None for no area.
 */
namespace DataEdit.Engine.Actions.Constant.Execution
{
    public enum ActivationArea
    {
        None,

        Grid,
        SuperPanel,
        SubPanel,
        ActivityPanel,
        RowColumn
    }
}
