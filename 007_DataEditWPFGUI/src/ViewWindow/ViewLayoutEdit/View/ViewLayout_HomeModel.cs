/*
 * Panel model for the guide view; it only sets the panel title.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View
{
    public class ViewLayout_HomeModel : ViewLayout_BaseModel
    {
        #region Constructors

        public ViewLayout_HomeModel()
        {
            Title = "Guide";
        }

        #endregion Constructors
    }
}
