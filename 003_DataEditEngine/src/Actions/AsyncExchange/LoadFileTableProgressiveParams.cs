/*
 * Inputs and outputs of the progressive file load. The adapter is read, the packet queue receives
 * row blocks, and the callback runs after each pushed block. The result returns the configuration,
 * the load time and the cell count.
 */
using System;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataEdit.Engine.Actions.Shared.CellStream;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
namespace DataEdit.Engine.Actions.AsyncExchange
{
 public class LoadFileTableProgressiveParams
 {
  public IAdapter Source { get; set; }
  public CellPacketQueue Target { get; set; }
  public Action<ITracker> CallbackRowUpdate { get; set; }
 }
 public class LoadFileTableProgressiveResult
 {
  public IConfiguration Configuration { get; set; }
  public TimeSpan LoadTime { get; set; }
  public ulong CellCount { get; set; }
 }
}
