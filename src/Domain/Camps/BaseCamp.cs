/*
 * Models a camp as a group of units built from camp data, sharing one position, reserved map
 * location, squad and health tracking. The constructor derives the unit cap and a queue of ordered
 * unit cells, clears and reserves the tile, and registers for the destroy tick. Units are added
 * through CreateUnit, which takes a cell from that queue and subscribes to the unit's destroy and
 * restore events. Attribute queries read the first unit. Moving pays gold first, then rebuilds the
 * cell queue around the new point and moves the reservation. Destruction is deferred:
 * RequestDestroy sets a flag that Consume acts on at the next destroy tick.
 */
namespace Orx.Core.Domain.Camps
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Core.Common;
	using Core.Common.Extensions;
	using Core.Domain.Blocks;
	using Core.Domain.Environments;
	using Core.Domain.Camps.Data;
	using Core.Domain.EventArguments;
	using Core.Domain.Factories;
	using Core.Domain.Helpers;
	using Core.Domain.Interfaces;
	using Core.Domain.Messengers;
	using Core.Domain.Services;
	using Core.Domain.Units;
	using Core.GameData;
	using Core.GameData.Enums;
	using Core.GameData.Interfaces;
	using Core.GameData.Models;
	using UnityEngine;

	public abstract class BaseCamp : BaseDomainEntity, IMovableCamp, IMissionEventConsumer<DisposeTickEventArgs>
	{
		private readonly MissionMessenger _missionMessenger;
		private readonly IMissionDataManager _missionDataManager;
		private readonly ReserveLocationService _reserveLocationService;
		private readonly SoilService _soilService;
		private readonly PathService _pathService;
		private readonly IGameDataManager _gameDataManager;
		private readonly UnitFactory _unitFactory;
		private readonly GoldService _goldService;

		private readonly List<ICampUnit> _units;
		private readonly PositionBlockWithLocations _positionBlock;

		private readonly HealthBlock<IUnit> _healthBlock;

		/// <summary>
		/// Set by RequestDestroy and read only in Consume, so removal waits for the next
		/// DestroyTick event.
		/// </summary>
		private bool _destroyRequested;

		private ICampData _campData;
		private IUnitData _warriorData;
		/// <summary>
		/// Cells are consumed front to back, one per created unit, so the queue must hold at least
		/// as many cells as units ever created.
		/// </summary>
		private Queue<Cell> _unitOrderedPositions;
		private readonly int _maxUnitsCount;
		private readonly string[] _tags;
		private readonly CampUnitSquad _unitSquad;

		public List<ICampUnit> Units => _units;
		public bool IsFull => _units.Count >= _maxUnitsCount;
		public int MaxUnitsCount => _maxUnitsCount;
		public ISquad Squad => _unitSquad;
		public string TitleTranslation => _warriorData.TitleTranslation;
		public string CampCode => _campData.Code;
		public string Prefab => _campData.Prefab;
		public bool CanChangeWeapon => _campData.CanChangeModel;
		public bool CanChangeCommander => _campData.CanChangeCommander;
		public bool CanMove => _campData.CanMove;

		/// <summary>
		/// Backed by the health block built over the same list as _units, so it tracks units as
		/// they are added or cleared.
		/// </summary>
		public bool AllUnitsIsAlive => _healthBlock.IsAlive;

		public event EventHandler OnDestroyed;
		public event EventHandler OnRestored;
		public event EventHandler OnModelChanged;

		public bool CanBeRestored => throw new NotSupportedException();
		public bool NeedRestore => _healthBlock.NeedRestore;

		public IRestoreProvider RestoreProvider => null;
		public int TimeToRestore => 0;

		public HashSet<Point> Locations => _positionBlock.Locations;
		public Point Location => _positionBlock.Location;
		public Vector2 Position => _positionBlock.Position;
		public Cell CenterCell => _positionBlock.Cell;

		/// <summary>
		/// Needs at least one unit, since the list indexer throws on an empty list; the same holds
		/// for every attribute accessor below.
		/// </summary>
		public int AntiFogRange => _units[0].AntiFogRange;
		public Point[] AdditionalAntiFogPoints => null;

		public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;



		protected ICampData CampModel => _campData;
		protected string[] Tags => _tags;

		protected BaseCamp(
			ICampData campData,
			Point location,
			MissionMessenger missionMessenger,
			IMissionDataManager missionDataManager,
			ReserveLocationService reserveLocationService,
			SoilService soilService,
			PathService pathService,
			IGameDataManager gameDataManager,
			UnitFactory unitFactory,
			GoldService goldService,
			int? maxUnitsCount = null,
			Queue<Cell> unitOrderedPositions = null
		) : base(EntityType.Camp)
		{
			_missionMessenger = missionMessenger;
			_missionDataManager = missionDataManager;
			_reserveLocationService = reserveLocationService;
			_soilService = soilService;
			_pathService = pathService;
			_gameDataManager = gameDataManager;

			_campData = campData;
			_unitFactory = unitFactory;
			_goldService = goldService;
			_warriorData = campData.UnitData;
			_units = new List<ICampUnit>();
			// First throws if the unit data has no Tags attribute, so every camp's unit data must
			// carry one.
			_tags = _warriorData.Attributes
				.First(x => x.AttributeCode == AttributeEnum.Tags)
				.BasicList;
			_unitSquad = new CampUnitSquad(_tags);

			_healthBlock = new HealthBlock<IUnit>(_units);

			// Must be set before the next lines, because GetOrderedUnitPositions reads
			// _maxUnitsCount as well as CanChangeCommander from _campData.
			_maxUnitsCount = maxUnitsCount ?? gameDataManager.Settings.MaxWarriorCountInCamp;

			var cell = location.ToCell();
			_unitOrderedPositions = unitOrderedPositions ?? GetOrderedUnitPositions(cell);

			_positionBlock = new PositionBlockWithLocations(location.ToV2());
			_positionBlock.OnLocationsChanged += PositionBlockOnLocationsChanged;

			// The camp's own tile is cleared of soil and reserved, with CanMove passed to the
			// reservation, before any unit is created.
			soilService.ClearTile(location, hasStructure: false);
			reserveLocationService.ReserveLocation(location, CanMove);

			missionMessenger.Register<DisposeTickEventArgs>(MissionEvent.DestroyTick, this);
		}

		/// <summary>
		/// Does nothing when the camp is full; otherwise one unit is created, at spawnCell when
		/// given and at its ordered cell otherwise.
		/// </summary>
		public void AddWarrior(Cell? spawnCell)
		{
			var unitCount = _units.Count;
			if (_maxUnitsCount <= unitCount) return;

			CreateUnit(spawnCell);
		}

		/// <summary>
		/// After spawning, every unit is moved to the model of the highest level present,
		/// subclasses are told through WarriorsAdded, and the messenger is told the camp stacked.
		/// </summary>
		public void AddWarriors(int unitCount)
		{
			SpawnGroup(unitCount);

			TryLevelUpWarriors();

			WarriorsAdded();

			_missionMessenger.CampStacked(base.Id);
		}

		public void RequestDestroy()
		{
			_destroyRequested = true;
		}

		public void Restore()
		{
			// Restoring is left to the health block and only asked for when it reports a need.
			if (NeedRestore) _healthBlock.Restore();
		}

		/// <summary>
		/// Returns null when the camp cannot move or the subclass offers no locations; otherwise
		/// one entry per point, each priced with GetMovePrice.
		/// </summary>
		public CampMoveLocation[] GetMoveLocations()
		{
			if (!CanMove) return null;

			var moveLocationPoints = GetAvailableMoveLocations();
			if (moveLocationPoints == null) return null;

			var moveLocations = new CampMoveLocation[moveLocationPoints.Count];

			var movePricePerPoint = GetAttributeValue<int>(AttributeEnum.MovePricePerPoint);

			var index = 0;
			foreach (var moveLocationPoint in moveLocationPoints)
			{
				var movePrice = GetMovePrice(moveLocationPoint, movePricePerPoint);
				moveLocations[index] = new CampMoveLocation(this, moveLocationPoint, movePrice);
				index++;
			}

			return moveLocations;
		}

		/// <summary>
		/// Gold is paid before anything else; a failed payment leaves the camp untouched and
		/// returns false. When a subclass takes over through TryChangeMoveAction the gold is still
		/// spent, but MoveInner is skipped.
		/// </summary>
		public bool TryMove(Point location)
		{
			if (!TryPayGoldForMove(location)) return false;
			if (!TryChangeMoveAction(location)) MoveInner(location);
			return true;
		}

		protected virtual bool TryChangeMoveAction(Point location)
		{
			return false;
		}

		public T GetTotalAttributeValue<T>(AttributeEnum attributeEnum)
		{
			return GetAttributeValue<T>(attributeEnum);
		}

		public T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value)
		{
			return _units[0].AddToAttributeValue(attributeEnum, value);
		}

		public T GetAttributeBasicValue<T>(AttributeEnum attributeEnum)
		{
			return _units[0].GetAttributeBasicValue<T>(attributeEnum);
		}

		public T GetAttributeValue<T>(AttributeEnum attributeEnum)
		{
			return _units[0].GetAttributeValue<T>(attributeEnum);
		}

		public T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum)
		{
			return _units[0].GetAttributeCurrentValue<T>(attributeEnum);
		}

		public bool IsValueDefault(AttributeEnum attributeCode)
		{
			return _units[0].IsValueDefault(attributeCode);
		}

		public void Consume(DisposeTickEventArgs eventArgs)
		{
			if (_destroyRequested) Destroy();
		}

		/// <summary>
		/// Clamps the request to the free slots: with a cap of 10, 7 units and a request of 5, 10 -
		/// 7 = 3 units are created.
		/// </summary>
		protected void SpawnGroup(int unitCount)
		{
			var unitsCount = _units.Count;
			if (_maxUnitsCount <= unitsCount) return;

			var availableUnitCount = unitsCount + unitCount > _maxUnitsCount ? _maxUnitsCount - unitsCount : unitCount;
			for (var i = 0; i < availableUnitCount; i++) CreateUnit();
		}

		protected ICampUnit CreateUnit(Cell? position = null, string commanderSkinName = null)
		{
			// The ordered cell is always the unit's home slot; the spawn position, when given,
			// only changes where it appears.
			var orderedPosition = _unitOrderedPositions.Dequeue();

			var unit = _unitFactory.CreateWarrior(_warriorData, position ?? orderedPosition, orderedPosition, this, _unitSquad, commanderSkinName);
			_units.Add(unit);

			// Only the first unit's anti-fog event is forwarded, matching AntiFogRange, which
			// reads the first unit.
			if (_units.Count == 1)
			{
				_units[0].OnAntiFogRangeChanged += () => { OnAntiFogRangeChanged?.Invoke(); };
			}

			unit.OnDestroyed += OnCampUnitDestroyed;
			unit.OnRestored += OnCampUnitRestored;

			UnitCreated(unit);

			return unit;
		}

		/// <summary>
		/// The commander uses the same path as any unit, so it also takes a cell from the ordered
		/// queue.
		/// </summary>
		protected Warrior CreateCommander(string commanderSkinName)
		{
			var unitDataSkinName = commanderSkinName;
			return (Warrior)CreateUnit(commanderSkinName: unitDataSkinName);
		}

		protected void ChangeModel(WeaponModel weaponModel, Perk perk = null)
		{
			// The new camp data is taken from the weapon's camp code; OnModelChanged is raised
			// through ChangeCampModel before the units themselves are switched to the new unit
			// data.
			var newCampModel = _gameDataManager.Camps.GetItem(weaponModel.CampCode);
			ChangeCampModel(newCampModel);

			_warriorData = newCampModel.UnitData;

			foreach (var unit in Units)
			{
				unit.ChangeModel(_warriorData, perk);
			}
		}

		/// <summary>
		/// Units are unsubscribed and removed before Destroy, so the loop in Disposed finds an
		/// empty list and does not dispose them.
		/// </summary>
		protected void Disband()
		{
			foreach (var ICampUnit in _units)
			{
				ICampUnit.OnDestroyed -= OnCampUnitDestroyed;
				ICampUnit.OnRestored -= OnCampUnitRestored;
			}

			_units.Clear();

			Destroy();
		}

		protected virtual HashSet<Point> GetAvailableMoveLocations()
		{
			var availableLocations = _missionDataManager.InfluenceZones.GetZoneSpawnLocations(Location);
			return availableLocations;
		}

		protected virtual void CampModelChanged(CampModel newCampModel) { }
		protected virtual void UnitCreated(ICampUnit unit) { }
		protected virtual void LastAliveCampUnitDestroyed() => OnDestroyed?.Invoke(this, EventArgs.Empty);

		protected virtual void LocationChanged(LocationsChangedEventArgs eventArgs) { }

		protected virtual void WarriorsAdded() { }

		private Queue<Cell> GetOrderedUnitPositions(Cell cell)
		{
			// One extra cell is queued when the commander can change, because CreateCommander
			// dequeues a cell in addition to the regular units.
			var maxCount = CanChangeCommander ? _maxUnitsCount + 1 : _maxUnitsCount;
			return SquadHelper.GetOrderedUnitPositions(cell, maxCount, _pathService.CostField, true);
		}

		private bool TryPayGoldForMove(Point location)
		{
			var movePricePerPoint = GetAttributeValue<int>(AttributeEnum.MovePricePerPoint);
			var movePrice = GetMovePrice(location, movePricePerPoint);
			return _goldService.TryPay(movePrice);
		}

		private void MoveInner(Point location)
		{
			ChangeLocation(location);
			_missionMessenger.CampMoved(this);
		}

		private void ChangeLocation(Point newLocation)
		{
			// A fresh queue is built around the new cell and each existing unit takes the next
			// cell in order, so remaining cells stay available for later units.
			_unitOrderedPositions = GetOrderedUnitPositions(newLocation.ToCell());
			foreach (var unit in _units)
			{
				unit.UpdateOrderedPosition(_unitOrderedPositions.Dequeue());
			}

			// The old reservation is released before UpdatePosition, because Location reads the
			// position block; after the update, Location is the new point.
			_reserveLocationService.ReleaseLocation(Location);
			_positionBlock.UpdatePosition(newLocation.ToV2());
			_soilService.ClearTile(Location, hasStructure: false);
			_reserveLocationService.ReserveLocation(Location, CanMove);
		}

		private void ChangeCampModel(CampModel newCampModel)
		{
			_campData = newCampModel;
			CampModelChanged(newCampModel);
			OnModelChanged?.Invoke(this, EventArgs.Empty);
		}

		private void TryLevelUpWarriors()
		{
			if (!_gameDataManager.Settings.LevelUpEnabled) return;

			// Max throws on an empty list, so this expects at least one unit; the chosen data is
			// the first warrior entry with the highest level present among the units.
			var maxLevel = Units.Max(x => x.Data.UnitLevel);
			
			var unitData = _gameDataManager.Warriors.Values
				.First(x => x.UnitLevel == maxLevel);

			foreach (var unit in Units)
			{
				unit.ChangeModel(unitData, null);
			}

			// Every unit is switched even when the data is unchanged, but the camp's data and
			// OnModelChanged change only when the code differs.
			if (unitData.Code != _warriorData.Code)
			{
				_warriorData = unitData;
				OnModelChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Moving onto a road part is free; otherwise the straight distance times the per-point
		/// price is floored, e.g. price 3 and distance 2.5 give 7.
		/// </summary>
		private int GetMovePrice(Point location, int movePricePerPoint)
		{
			int result;

			if (_missionDataManager.RoadParts.HasRoadPartAtLocation(location))
			{
				result = 0;
			}
			else
			{
				var distance = Point.Distance(Location, location);
				result = (int)Math.Floor(movePricePerPoint * distance);
			}

			return result;
		}

		private void OnCampUnitRestored(object sender, EventArgs e)
		{
			// Fires only when exactly one unit is alive after the restore, that is, when the first
			// unit of an all-dead camp comes back.
			if (_healthBlock.AliveEntitiesCount == 1)
			{
				OnRestored?.Invoke(this, EventArgs.Empty);
			}
		}

		private void OnCampUnitDestroyed(object sender, EventArgs e)
		{
			// Only the destruction that leaves the health block not alive is reported, both to
			// subclasses and to the mission messenger.
			if (_healthBlock.IsAlive) return;

			LastAliveCampUnitDestroyed();
			_missionMessenger.Invoke(new CampAllUnitsDestroyedEventArgs());
		}

		private void PositionBlockOnLocationsChanged(object sender, LocationsChangedEventArgs eventArgs)
		{
			LocationChanged(eventArgs);
		}

		/// <summary>
		/// Removes the camp from mission data and announces it before disposing, which in turn runs
		/// Disposed.
		/// </summary>
		protected virtual void Destroy()
		{
			_missionDataManager.Camps.Remove(Id);
			_missionMessenger.CampRemoved(this);

			Dispose();
		}

		/// <summary>
		/// Undoes the constructor's setup: releases the reserved location, disposes the squad and
		/// any remaining units, and unregisters from the destroy tick.
		/// </summary>
		protected override void Disposed()
		{
			base.Disposed();

			_reserveLocationService.ReleaseLocation(Location);
			_unitSquad.Dispose();

			foreach (var ICampUnit in _units)
			{
				ICampUnit.OnDestroyed -= OnCampUnitDestroyed;
				ICampUnit.OnRestored -= OnCampUnitRestored;
				ICampUnit.Dispose();
			}

			_units.Clear();

			_positionBlock.OnLocationsChanged -= PositionBlockOnLocationsChanged;

			_missionMessenger.Remove(MissionEvent.DestroyTick, this);
		}
	}
}
