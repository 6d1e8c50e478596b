/*
 * Transaction that queues one SpawnWonderTransaction for each of the InitialWondersCount initial
 * wonders. Wonder codes come from the first SpawnWonders plugin found on buildings of the
 * mission's start tiles. Codes are drawn from a random shuffle without repeats until the shuffle
 * is used up, then from a fresh shuffle. A count below 1 or an empty code list queues nothing. In
 * every case it reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Transactions.Wonders
{
  public class SpawnInitialMissionWonders : BaseTransaction
  {
    private readonly Mission _mission;

    public SpawnInitialMissionWonders(Mission mission)
    {
      _mission = mission;
    }

    protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
    {
      var wonderCount = context.GameDataManager.Settings.InitialWondersCount;
      if (wonderCount < 1)
        return true;

      var wonderCodes = GetInitialWonderCodes(context);
      if (wonderCodes.IsNullOrEmpty())
        return true;

      // The shuffled copy is what gets drawn from, so wonderCodes keeps its original order for
      // later reshuffles.
      var shuffledWonderCodes = wonderCodes.OrderByRandom(RandomHelper.TrueRnd).ToArray();
      var shuffledCount = 0;
      var wonderCodeCount = shuffledWonderCodes.Length;
      for (var i = 0; i < wonderCount; i++)
      {
        // Example: 3 codes and a count of 5 give 3 distinct codes, then 2 from a new shuffle,
        // which may repeat earlier ones.
        if (shuffledCount >= wonderCodeCount)
        {
          shuffledWonderCodes = wonderCodes.OrderByRandom(RandomHelper.TrueRnd).ToArray();
          shuffledCount = 0;
        }
        var wonderCode = shuffledWonderCodes[shuffledCount];
        // The spawns run later from the shared queue, after this transaction has returned.
        transactionsQueue.Enqueue(new SpawnWonderTransaction(wonderCode));
        shuffledCount++;
      }
      return true;
    }

    /// <summary>
    /// Search order is start tile, then building, then plugin. The first SpawnWonders plugin wins,
    /// and null is returned if none is found.
    /// </summary>
    private string[] GetInitialWonderCodes(IContext context)
    {
      string[] wonderCodes = null;

      var startLocation = context.GameDataManager.StartLocations.GetItem(_mission.StartLocationCode);

      foreach (var startTile in startLocation.StartTiles)
      {
        var tile = context.GameDataManager.Tiles.GetItem(startTile.TileCode);
        if (tile.Buildings.IsNullOrEmpty())
          continue;
        foreach (var tileBuilding in tile.Buildings)
        {
          var building = context.GameDataManager.Buildings.GetItem(tileBuilding.BuildingCode);
          if (building.Plugins.IsNullOrEmpty())
            continue;
          foreach (var pluginCode in building.Plugins)
          {
            var plugin = context.GameDataManager.Plugins.GetItem(pluginCode);
            if (plugin.Type != PluginType.SpawnWonders)
              continue;
            // The setting string is split into codes. The break and the two null checks below end
            // all three loops at the first match.
            wonderCodes = plugin.Settings["WonderCodesToSpawn"].SettingsStringToCodes();
            break;
          }
          if (wonderCodes != null)
            break;
        }
        if (wonderCodes != null)
          break;
      }

      return wonderCodes;
    }

  }
}
