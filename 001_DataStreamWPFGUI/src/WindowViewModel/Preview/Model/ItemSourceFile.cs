/*
 * Wraps a FileCleanPreview, which is handed to the ItemSelectSync base, and adds four nullable
 * index properties. Each setter stores its value through SetAndNotify so bound views can follow
 * the change.
 */
namespace DataStream.WPFGUI.WindowViewModel.Preview.Model;

using DataApp.Shared.Engine.Exchange.Model;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;

public class ItemSourceFile : ItemSelectSync<long, FileCleanPreview>
{
  /// <summary>
  /// All four indexes start at 0 rather than null, so each one points at the first position until a
  /// setter assigns another index or null.
  /// </summary>
  private int? _sourceContainerIndex = 0;
  private int? _sourceProfileIndex = 0;
  private int? _outputContainerIndex = 0;
  private int? _outputFomratIndex = 0;

  public ItemSourceFile(FileCleanPreview ruleSet) : base(ruleSet) { }

  public int? SourceContainerIndex { get => _sourceContainerIndex; set => SetAndNotify(ref _sourceContainerIndex, value); }
  public int? SourceProfileIndex { get => _sourceProfileIndex; set => SetAndNotify(ref _sourceProfileIndex, value); }
  public int? OutputContainerIndex { get => _outputContainerIndex; set => SetAndNotify(ref _outputContainerIndex, value); }
  public int? OutputFormatIndex { get => _outputFomratIndex; set => SetAndNotify(ref _outputFomratIndex, value); }
}
