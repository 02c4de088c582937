/*
 * Sets up the application by giving the base app a BootStrapDataEdit instance.
 */
using WelmeLio.ApplicationCore.Boot;

namespace DataEdit.WPFGUI
{
    public partial class App
    {
        protected override BootStrapBase CreateBootStrap()
        {
            return new BootStrapDataEdit();
        }
    }
}
