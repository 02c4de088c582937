/*
 * Base for background actions that scan a rectangle of rows from a cell source, keep the rows a
 * subclass accepts, and stream them to a RowPacketQueue in blocks. Initialise must run first: it
 * captures the source and the bounds, which cover the whole source when none are given and are
 * clipped to it otherwise. Execute walks the rows from top to bottom and calls IsRowMatch for
 * each. It pushes a packet whenever one fills, pauses while the queue is too deep, and asks the
 * subclass for the result at the end.
 */
using System;
using System.Threading;
using DataEdit.Engine.Actions.Shared.RowStream;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Actions.AsyncView.Shared
{
 public class ProgressiveLoadParams
 {
  public ProgressiveLoadParams()
  {
   Bounds = null;
  }
  public ICellSource Source { get; set; }
  public CellRect? Bounds { get; set; }
  public RowPacketQueue Target { get; set; }
  public Action<ITracker> CallbackRowUpdate { get; set; }
 }
 public class ProgressiveLoadResult
 {
  public ProgressiveLoadResult() { }
 }
 public abstract class ProgressiveLoadAction<TParameter,TResult>:IAsynAction<TParameter,TResult>
  where TParameter:ProgressiveLoadParams
  where TResult:ProgressiveLoadResult
 {
  private ICellSource _cellSource;
  private CellRect _sourceBounds;
  /// <summary>
  /// Current row during Execute, readable by subclasses; -1 until a scan starts.
  /// </summary>
  private int _rowIndex=-1;
  protected ICellSource Source { get { return _cellSource; } }
  protected CellRect SourceBounds { get { return _sourceBounds; } }
  protected int RowIndex { get { return _rowIndex; } }
  /// <summary>
  /// Cell budget per packet; dividing it by the bounds width gives the matching rows per packet.
  /// </summary>
  private const int BLOCK_Cell_COUNT = 5000;

  protected abstract bool IsRowMatch(Row rowFilter,int rowIndex);
  protected abstract TResult CreateResult();

  public virtual void Initialise(Monitor<TParameter,TResult> monitor)
  {
   _cellSource = monitor.Parameter.Source;
   if (!monitor.Parameter.Bounds.HasValue)
   {
    _sourceBounds = new CellRect(_cellSource);
   }
   else
   {
    _sourceBounds = (monitor.Parameter.Bounds.Value).ClipTo(_cellSource);
   }
  }
  public virtual void Execute(Monitor<TParameter,TResult> monitor)
  {
   ProgressiveLoadParams pp = monitor.Parameter;
   RowPacketQueue target = pp.Target;
   int blockIndex = 0;
   int blockLimit;
   int blockSleep;
   int cellIndex = 0;
   ITracker tracker = monitor.ResolveTracker();
   Action<ITracker> actionRowUpdate = pp.CallbackRowUpdate;
   // Empty bounds push nothing, but a result is still created.
   if (_sourceBounds.Width > 0 && _sourceBounds.Height > 0)
   {
    monitor.Initialise(_sourceBounds.Height);
    monitor.SetMessageTemplate("Filtering row <%TaskPosition%>");

    // Rows per packet lie between 10 and 500, and the pause threshold is a tenth of that, at least
    // 10. Width 20 gives 250 rows and a threshold of 25; width 1 gives 500 and 50.
    blockLimit = BLOCK_Cell_COUNT / _sourceBounds.Width;
    blockLimit = Math.Max(blockLimit,10);
    blockLimit = Math.Min(blockLimit,500);
    blockSleep = blockLimit / 10;
    blockSleep = Math.Max(blockSleep,10);
    var packet = target.CreatePacket(blockIndex,blockLimit);
    _rowIndex = _sourceBounds.TopRow;
    // BottomRow is inclusive.
    while (_rowIndex <= _sourceBounds.BottomRow && monitor.Running)
    {
     var rowSource = _cellSource.Rows[_rowIndex];
     if (IsRowMatch(rowSource,_rowIndex))
     {
      // cellIndex counts the matching rows in the current packet, not cells.
      packet.Store[cellIndex] = rowSource;
      cellIndex++;
      if (cellIndex >= blockLimit)
      {
       target.PushBlock(packet);
       actionRowUpdate(tracker);
       cellIndex = 0;
       blockIndex++;
       packet = target.CreatePacket(blockIndex,blockLimit);
      }
     }
     _rowIndex++;
     // Progress counts every scanned row, matched or not.
     monitor.UpdateProgress(_rowIndex);
     // a sleep delay instead of checking thread priority
     while (target.BlockCount > blockSleep && monitor.Running)
     {
      Thread.Sleep(15);
     }
    }
    // The last partial packet is trimmed to the rows it holds and pushed, unless the scan was
    // cancelled.
    if (cellIndex > 0 && monitor.Running)
    {
     packet.Trim(cellIndex);
     target.PushBlock(packet);
     actionRowUpdate(tracker);
    }
   }
   monitor.Result = CreateResult();
   monitor.SetMessageTemplate("Filtered");
  }
  public virtual void Abandon() { }
 }


}
