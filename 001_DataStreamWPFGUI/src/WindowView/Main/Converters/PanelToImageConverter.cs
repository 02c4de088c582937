/*
 * Turns a page object into its tab icon. A static type-to-key mapper, built once in the static
 * constructor, resolves the page type to a resource key, with "home-small" as the fallback. The
 * key is then looked up in the application resources. Values that are not pages give null, and the
 * converter only works one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using WelmeLio.Core.Collections;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.WPFGUI.WindowView.Main.Panels;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.Mapper;

namespace DataStream.WPFGUI.WindowView.Main.Converters
{
  [ValueConversion(typeof(IStreamPage), typeof(ImageSource))]
  public class PanelToImageConverter : IValueConverter
  {
    /// <summary>
    /// Static, so all converter instances share one mapping that is filled before any conversion
    /// runs.
    /// </summary>
    static private readonly TypeToValueMapper<string> s_typeToImage;

    static PanelToImageConverter()
    {
      s_typeToImage = new TypeToValueMapper<string>();
      s_typeToImage.Add<PageStartModel>("home-small");
      s_typeToImage.Add<EditorJobModel>("black-list-filled-small");
      s_typeToImage.Add<EditorJobQuickModel>("black-list-filled-execute-small");
      s_typeToImage.Add<EditorCleanerModel>("cleaner-small");
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      IStreamPage value_page = value as IStreamPage;
      ImageSource imgSource = null;
      string strKey = string.Empty;

      if(value is IStreamPage iPage)
      {
        Type type = value.GetType();

        // Passes "home-small" as the default value for pages whose type has no registered entry.
        strKey = s_typeToImage.Resolve(value_page, "home-small");
      }

      // Non-page values, including null, leave strKey empty, so no resource lookup happens and
      // null is returned.
      if(false == string.IsNullOrEmpty(strKey))
      {
        // Throws if the key is not in the application resources or the resource is not an
        // ImageSource.
        imgSource = (ImageSource)Application.Current.FindResource(strKey);
      }

      return imgSource;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
