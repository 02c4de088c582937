/*
 * Wraps one file path as a list item whose ID is the full path string. Name and Directory are
 * taken from that path by Path calls on every read.
 */
namespace DataStream.WPFGUI.WindowViewModel.Preview.Model;

using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Common;
using WelmeLio.Core.Data.Model.Interfaces.StorageList;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;
using WelmeLio.Core.Runtime;
using System.IO;
using System.Runtime.CompilerServices;

public class SourceFile : NotificationObject, IListItem<string>
{
  private readonly string _strFileName;

  public SourceFile(string strFileName) { _strFileName = strFileName; }

  public string ID => _strFileName;

  public string Name => Path.GetFileName(_strFileName);

  /// <summary>
  /// Path.GetDirectoryName returns null for a root path.
  /// </summary>
  public string Directory => Path.GetDirectoryName(_strFileName);

  public string FullPath => _strFileName;
}
