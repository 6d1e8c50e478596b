/*
 * A standalone tile building that also holds runes. Its rune slot count comes from the RuneSlots
 * attribute at construction, and a RuneBlock then owns the rune perks. Adding a rune goes through
 * CanAddRune, so a rune that is refused is silently ignored.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain
{
	public class BuildingCastle : BaseStandaloneTileBuilding, IEntityWithRunes, IEntityToCombine
	{
		private readonly RuneBlock _runeBlock;

		public List<Perk> RunePerks => _runeBlock.RunePerks;
		public int RuneSlotCount => _runeBlock.RuneSlotCount;

		public BuildingCastle(Point location, TileBuilding tileBuilding, bool isHidden, bool isNeutral,
			Element? element, IGameDataManager gameDataManager, ITargetObserver targetObserver,
			IObstacleObserver obstacleObserver, MissionStatisticService missionStatisticService,
			IMissionDataManager missionDataManager, AreaEffectObserver areaEffectObserver,
			MissionMessenger missionMessenger, IPerkService perkService,
			IDamageForwardService damageForwardService, ChainHitService chainHitService,
			ItemService itemService, IBuffService buffService, IBuffFactory buffFactory,
			IAntiDecorationObserver antiDecorationObserver, IBuildingModel buildingModel, RevealObserver revealObserver,
			ITickObserver tickObserver, IDeathObserver deathObserver, INeuroObserver neuroObserver)
			: base(location, tileBuilding, isHidden, isNeutral, element, gameDataManager, targetObserver, obstacleObserver, missionStatisticService, areaEffectObserver, missionMessenger, perkService, damageForwardService,
				chainHitService, itemService, buffService, buffFactory, antiDecorationObserver, buildingModel, revealObserver, tickObserver, deathObserver)
		{
			// The slot count is read here only, after the base constructor has set up the
			// attributes.
			int runeSlotCount = GetAttributeCurrentValue<int>(AttributeEnum.RuneSlots);
			_runeBlock = new RuneBlock(this, EntityType, runeSlotCount, perkService, neuroObserver);
		}

		public bool CanAddRune(string runeCode)
		{
			// Returns false while _runeBlock is unset, and otherwise lets the block decide.
			return _runeBlock != null && _runeBlock.CanAddRune(runeCode);
		}

		public void AddRune(string runeCode)
		{
			if (CanAddRune(runeCode))
				_runeBlock.AddRune(runeCode);
		}

		/// <summary>
		/// Passes straight through to GetAttributeValue.
		/// </summary>
		public T GetTotalAttributeValue<T>(AttributeEnum attributeEnum)
		{
			return GetAttributeValue<T>(attributeEnum);
		}
	}
}
