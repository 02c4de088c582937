// Replacement for the framework's area zone (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.ZoneManager
{
    /// <summary>
    /// A zone for an area of a window, such as its document pages: the models in it find the
    /// window's models through the parent zone, while the window's zone does not see them.
    /// </summary>
    public class ZoneArea : ZoneBase
    {
        public ZoneArea(ZoneBase parent)
            : base(parent)
        {
        }
    }
}
