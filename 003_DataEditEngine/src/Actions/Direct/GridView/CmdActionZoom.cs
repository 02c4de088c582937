/*
 * Changes the grid font size one point at a time, or back to the presenter's base size, then
 * re-fits the column widths. The ZoomDirection parameter defaults to Reset. CanExecute bounds the
 * size relative to the base: zooming in is allowed below base + 10 and zooming out above base - 6.
 * Reset is enabled only when the size differs from the base.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionZoom : CmdActionBase
    {
        public CmdActionZoom()
        {
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            ZoomDirection zoomDirection = objParams.GetParameter(ZoomDirection.Reset);
            // Starting from the base size means that Reset, and any direction not listed, set the
            // base size.
            var sizeNow = context.Presenter.GetBaseFontSizePoints();
            switch (zoomDirection)
            {
                case ZoomDirection.In:
                    sizeNow = context.Presenter.GetFontSizePoints() + 1;
                    break;

                case ZoomDirection.Out:
                    sizeNow = context.Presenter.GetFontSizePoints() - 1;
                    break;

                case ZoomDirection.Reset:
                    break;
            }

            context.Presenter.SetFontSizePoints(sizeNow);

            // Column widths depend on the text size, so they are re-fitted after each change.
            context.Presenter.AutoSizeColumns(true);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll_Processing(context))
            {
                return false;
            }

            ZoomDirection zoomDirection = objParams.GetParameter(ZoomDirection.Reset);
            var sizeNow = context.Presenter.GetBaseFontSizePoints();
            switch (zoomDirection)
            {
                case ZoomDirection.In:
                    // With a base of 10, In is allowed up to 19, reaching at most 20; Out is
                    // allowed down to 5, reaching at least 4.
                    return context.Presenter.GetFontSizePoints() < (sizeNow + 10);

                case ZoomDirection.Out:
                    return context.Presenter.GetFontSizePoints() > (sizeNow - 6);

                case ZoomDirection.Reset:
                    return context.Presenter.GetFontSizePoints() != sizeNow;
            }

            // Unlisted directions are always enabled, and Execute then applies the base size.
            return true;
        }
    }
}
