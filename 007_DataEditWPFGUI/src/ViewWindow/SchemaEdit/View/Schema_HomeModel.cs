/*
 * Panel model for the guide panel, which only sets its title.
 */
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.View
{
    public class Schema_HomeModel
    :   Schema_BaseModel
    {
        #region Constructors

        public Schema_HomeModel ()
            {
            Title = "Guide";
            }

        #endregion
        }
    }
