// Replacement for the framework's font description (WelmeLio.Core.WPFGUI); called members only.
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.FontManagment.Model
{
    /// <summary>A font family and size (in device-independent pixels).</summary>
    public class FontInfo
    {
        public FontInfo(string familyName, double size = 11)
        {
            Family = new FontFamily(familyName);
            Size = size;
        }

        public FontInfo(FontInfo copy)
        {
            Family = copy.Family;
            Size = copy.Size;
        }

        public FontFamily Family { get; set; }

        public double Size { get; set; }

        public override string ToString()
        {
            return Family?.Source + ", " + Size;
        }
    }
}
