/*
 * Describes a mission: its maps, weighted orx clan collections, wave and clan counts, rewards,
 * bosses, sub-biomes and perks, mostly held as string codes. Validate logs problems through
 * Debug.LogError and does not throw. It also repairs one gap: missing SubBiomes are replaced with
 * a single default sub-biome.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class MissionModel : IEntityModel
  {
    public string Code { get; set; }
    public string[] Maps { get; set; }
    public Dictionary<string, int> OrxClanCollections { get; set; }
    public Dictionary<string, int> SupportOrxClanCollections { get; set; }
    public MissionComplexity Complexity { get; set; }
    public int Experience { get; set; }
    public int? CrownsReward { get; set; }

    public int WaveStartIndex { get; set; }
    public int WaveCount { get; set; }
    public int OrxClanCount { get; set; }
    public int SupportOrxClanCount { get; set; }

    public string[] OrxSpawnTimeCollections { get; set; }

    /// <summary>
    /// Marked Obsolete, so any code that still reads or writes it gets a compiler warning.
    /// </summary>
    [Obsolete]
    public string[] OrxSpawnPointCollections { get; set; }

    public string[] VaultCollections { get; set; }
    public string[] SideBuildingCollections { get; set; }
    public string[] VaultQuests { get; set; }
    public string[] Rewards { get; set; }

    public string[] BossCodes { get; set; }
    public decimal BossSpawnCornerX { get; set; }
    public decimal BossSpawnCornerY { get; set; }

    public MissionSubBiomeModel[] SubBiomes { get; set; }

    public string StartLocationCode { get; set; }

    public string[] PerkCodes { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
      // An empty Code stops validation at once. Every later check is skipped, so SubBiomes is not
      // given its default either.
      if (string.IsNullOrEmpty(Code))
      {
        Debug.LogError($"{GetType().Name} - Field 'Code' is EMPTY!");
        return;
      }

      // Only a count of exactly zero is reported for WaveCount and OrxClanCount.
      if (WaveCount == 0)
      {
        Debug.LogError($"{GetType().Name}: WaveCount = {WaveCount}: WaveCount > 0!");
      }

      if (OrxClanCount == 0)
      {
        Debug.LogError($"{GetType().Name}: OrxClanCount = {OrxClanCount}: OrxClanCount > 0!");
      }

      if (VaultCollections == null)
      {
        Debug.LogError($"{GetType().Name} {Code}: VaultCollections is EMPTY!");
      }

      // Each sub-biome validates itself through its own parameterless Validate.
      if (SubBiomes != null)
      {
        foreach (var subBiomeModel in SubBiomes)
        {
          subBiomeModel.Validate();
        }
      }
      else
      {
        // The default is set before the error is logged, so later readers get one "summer_default"
        // sub-biome instead of null even though the data is reported as wrong.
        SubBiomes = new[]
        {
          new MissionSubBiomeModel
          {
            SubBiomeCode = "summer_default",
            NodeViewCode = "mission_summer",
          },
        };

        Debug.LogError($"{GetType().Name} {Code}: SubBiomes is EMPTY!");
      }

      // This return guards the loop below, which would throw on a null dictionary.
      if (OrxClanCollections == null)
      {
        Debug.LogError($"{GetType().Name} {Code}: OrxClanCollections is EMPTY!");
        return;
      }

      // The check runs over keys only; the two clan codes the log message calls support clans are
      // reported if they appear in the main collection.
      foreach (var kvp in OrxClanCollections)
      {
        if (kvp.Key == "Clan_Trojan")
        {
          Debug.LogError($"{GetType().Name} {Code}: OrxClanCollections contains SUPPORT clan {kvp.Key}!");
        }
        else if (kvp.Key == "Clan_Medevac")
        {
          Debug.LogError($"{GetType().Name} {Code}: OrxClanCollections contains SUPPORT clan {kvp.Key}!");
        }
      }
    }
  }
}
