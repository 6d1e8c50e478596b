/*
 * Builds a temporary camp whose unit cap equals the requested unit count and fills it at
 * construction. It registers for the day-start event and requests its own destruction there, and
 * also when its last unit dies; the actual removal still happens at the base class's destroy tick.
 * Perks, runes, buffs, element and dictate are fixed: queries return false, null, zero or Neutral,
 * Perks is an empty list, and every changing method does nothing.
 */
namespace Orx.Core.Domain.Camps
{
	using System;
	using System.Collections.Generic;

	using Core.Common;
	using Core.Domain.Buffs;
	using Core.Domain.Environments;
	using Core.Domain.Camps.Data;
	using Core.Domain.Cards;
	using Core.Domain.EventArguments;
	using Core.Domain.Factories;
	using Core.Domain.Interfaces;
	using Core.Domain.Messengers;
	using Core.Domain.Services;
	using Core.GameData;
	using Core.GameData.Enums;

	public class IllusionaryCamp : BaseCamp, IWarriorCamp, IMissionEventConsumer<DayStartedEventArgs>
	{
		/// <summary>
		/// Kept here so Disposed can unregister the day-start subscription that the base class does
		/// not know about.
		/// </summary>
		private readonly MissionMessenger _missionMessenger;

		public List<Perk> RunePerks => null;
		public List<Perk> Perks { get; }
		public int RuneSlotCount => 0;
		public string[] AreaBuffCodes => null;

		public Element Element => Element.Neutral;
		public event Action OnElementChanged;

		public string DictateFlagpolePrefab => null;

		public bool CanChangeDictate => false;

		public event BuffEventHandler OnBuffAdded;
		public event BuffEventHandler OnBuffRemoved;
		public event Action OnDictateChanged;

		/// <summary>
		/// unitCount is passed as the base cap, so after SpawnGroup the camp is full and AddWarrior
		/// adds nothing.
		/// </summary>
		public IllusionaryCamp(
			Point location,
			ICampData campData,
			int unitCount,
			MissionMessenger missionMessenger,
			IGameDataManager gameDataManager,
			PathService pathService,
			GoldService goldService,
			IMissionDataManager missionDataManager,
			SoilService soilService,
			ReserveLocationService reserveLocationService,
			UnitFactory unitFactory)
			: base(
				  campData,
				  location,
				  missionMessenger,
				  missionDataManager,
				  reserveLocationService,
				  soilService,
				  pathService,
				  gameDataManager,
				  unitFactory,
				  goldService,
				  unitCount)
		{
			_missionMessenger = missionMessenger;

			Perks = new List<Perk>();

			SpawnGroup(unitCount);
			missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
		}

		/// <summary>
		/// A new day only sets the destroy flag; the camp is removed at the next destroy tick.
		/// </summary>
		public void Consume(DayStartedEventArgs eventArgs)
		{
			RequestDestroy();
		}

		public bool CanCastSpell(ICardData cardData) => false;
		public bool CanAddNewPerk(Perk perk) => false;
		public bool CanAddRune(string runeCode) => false;

		public void AddRune(string runeCode)
		{ }

		public void SetElement(Element element) { }

		public void Union(int range, float combineRatio) { }

		public void AddPerk(Perk perk) { }
		public void AddPerks(List<Perk> perks) { }

		public void RemovePerk(Perk perk) { }
		public void RemovePerks(List<Perk> perks) { }

		public void ReplacePerk(Perk currentPerk, Perk nextPerk) { }
		public void BlockPerk(string perkCode) { }

		public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement) { }

		public void AddBuff(IBuffData buffData) { }

		public void RemoveBuff(string buffGroupCode) { }

		/// <summary>
		/// The base handler raises OnDestroyed first, then the flag is set so the empty camp is
		/// removed at the next destroy tick.
		/// </summary>
		protected override void LastAliveCampUnitDestroyed()
		{
			base.LastAliveCampUnitDestroyed();

			RequestDestroy();
		}

		/// <summary>
		/// The base cleanup runs first, then the day-start registration made in the constructor is
		/// removed.
		/// </summary>
		protected override void Disposed()
		{
			base.Disposed();

			_missionMessenger.Remove(MissionEvent.DayStarted, this);
		}
	}
}
