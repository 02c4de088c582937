/*
 * Gives the base application a BootStrapDataStream, which registers services and views and opens
 * the main window.
 */
namespace DataStream.WPFGUI
{
	using WelmeLio.ApplicationCore.Boot;
	using WelmeLio.ApplicationCore.WPF;

	public partial class App : WelmeLioApp
	{
		public App()
		{
		}

		protected override BootStrapBase CreateBootStrap()
		{
			return new BootStrapDataStream();
		}
	}
}
