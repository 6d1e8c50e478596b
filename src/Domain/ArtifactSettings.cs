/*
 * Holds the mission's artifact state: code sets, on/off flags and typed settings objects. Each
 * settings class reads its values from an ArtifactModel's string Settings by fixed keys when
 * constructed, so a malformed number or flag fails at that point rather than later.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
	public class ArtifactSettings
	{
        public HashSet<string> MissionArtifactCodes { get; } = new HashSet<string>();
        public HashSet<string> MissionArtifactPluginCodes { get; } = new HashSet<string>();
        public HashSet<string> MissionArtifactPerkCodes { get; } = new HashSet<string>();
        public HashSet<string> MissionArtifactPerkBuffCodes { get; } = new HashSet<string>();
        /// <summary>
        /// Spell codes sit in a list, unlike the other code sets, so duplicates and insertion order
        /// are kept.
        /// </summary>
        public List<string> MissionArtifactSpellCodes { get; } = new List<string>();

        public bool FatigueIsActive { get; set; }
        public bool ToyCastleIsActive { get; set; }
        public bool TempestInAJarIsActive { get; set; }
        public bool WoodenToysArtifactIsActive { get; set; }

        public IncreaseOrxDefenceForDeckReshuffle IncreaseOrxDefenceForDeckReshuffle { get; set; }
		public DeathKnightRedirectDamage DeathKnightRedirectDamage { get; set; }
		public BerserkerAscension BerserkerAscension { get; set; }
		public GoldStandardCoin GoldStandardCoin { get; set; }
        public IncreaseWaveIndex IncreaseWaveIndex { get; set; }
        public MancerArtifact MagicMancer { get; set; }
        public MancerArtifact TileMancer { get; set; }
        public NewYearTrees NewYearTrees { get; set; }
		public SilverAbacus SilverAbacus { get; set; }
	}

	public class IncreaseWaveIndex
	{
		public int IncreaseIndexAmount { get; }

		public IncreaseWaveIndex(ArtifactModel artifactModel)
		{
			// int.Parse throws on text that is not a whole number.
			IncreaseIndexAmount = int.Parse(artifactModel.Settings["IncreaseIndexAmount"]);
		}
	}

	/// <summary>
	/// Turns a single vault code, distance and hidden flag from artifact settings into vault
	/// placement settings.
	/// </summary>
	public class MancerArtifact
	{
		private readonly string _vaultCode;
		private readonly int _vaultDistance;
		private readonly bool _vaultIsHidden;

		public MancerArtifact(ArtifactModel artifactModel)
		{
			_vaultCode = artifactModel.Settings["VaultCode"];
			_vaultDistance = int.Parse(artifactModel.Settings["Distance"]);
			// bool.Parse accepts only "True" or "False", in any letter case.
			_vaultIsHidden = bool.Parse(artifactModel.Settings["IsHidden"]);
		}

		/// <summary>
		/// Each call builds a new model holding exactly one vault code, with Count set to 1 to
		/// match.
		/// </summary>
		public VaultSettingsModel GetVaultSettingsModel()
		{
			var vaultSettingsModel = new VaultSettingsModel();
			vaultSettingsModel.VaultCodes = new [] { _vaultCode };
			vaultSettingsModel.Count = 1;
			vaultSettingsModel.Distance = _vaultDistance;
			vaultSettingsModel.IsHidden = _vaultIsHidden;
			return vaultSettingsModel;
		}
	}

	public class GoldStandardCoin
	{
		public int FixedGoldPerTick { get; }
		
		public GoldStandardCoin(ArtifactModel artifactModel)
		{
			FixedGoldPerTick = int.Parse(artifactModel.Settings["FixedGoldPerTick"]);
		}
	}

	public class BerserkerAscension
	{
		public float OrxDamageReductionFraction { get; }
		public BerserkerAscension(ArtifactModel artifactModel)
		{
			var physicalDamageIncreasePercent = int.Parse(artifactModel.Settings["PercentageOrxDamageReduction"]);
			// The percentage becomes a multiplier on what is left. For example, 20 gives (100 -
			// 20) / 100 = 0.8, and 100 gives 0.
			OrxDamageReductionFraction = (100 - physicalDamageIncreasePercent) / 100.0f;
		}
	}

	public class DeathKnightRedirectDamage
	{
		public float RedirectedDamageFraction { get; }
		public DeathKnightRedirectDamage(ArtifactModel artifactModel)
		{
			var damagePercent = int.Parse(artifactModel.Settings["PercentageOfRedirectedDamage"]);
			// For example, 25 gives 0.25 of the damage redirected.
			RedirectedDamageFraction = damagePercent / 100.0f;
		}
	}

	public class IncreaseOrxDefenceForDeckReshuffle
	{
		public string BuffCode { get; }
		public IncreaseOrxDefenceForDeckReshuffle(ArtifactModel artifactModel)
		{
			BuffCode = artifactModel.Settings["BuffCode"];
		}
	}

	public class NewYearTrees
	{
		public string SideBuildingCollectionCode { get; }
		public NewYearTrees(ArtifactModel artifactModel)
		{
			SideBuildingCollectionCode = artifactModel.Settings["SideBuildingCollectionCode"];
		}
	}

	public class SilverAbacus
	{
		public int GoldToAdd { get; }
		public int MaxGoldAmount { get; }

		/// <summary>
		/// Both values must parse as integers, or construction throws.
		/// </summary>
		public SilverAbacus(ArtifactModel artifactModel)
		{
			MaxGoldAmount = int.Parse(artifactModel.Settings["MaxGoldAmount"]);
			GoldToAdd = int.Parse(artifactModel.Settings["GoldToAdd"]);
		}
	}
}
