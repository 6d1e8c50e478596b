/*
 * Builds a castle from one or more castle parts, creates its towers, and presents parts and towers
 * to the rest of the game as one structure, squad, damage source and perk, rune and buff holder.
 * The private constructor does all the wiring in a fixed order: it binds each part to the castle,
 * places towers, then builds the health, perk, element, rune, target and buff blocks over the
 * combined list of parts and towers. Health and rune-slot attributes are folded across that list,
 * while other attributes, ranges and damage type are read from the first tower. A second public
 * constructor merges several existing castles into one, carrying over parts, rune perks, element
 * and the silver generator, then disposes the old castles. Destruction and restoration are tracked
 * through part and tower events, and Disposed undoes the subscriptions and registrations made in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using UnityEngine;

namespace Orx.Core.Domain
{
    /// <summary>
    /// The castle is also its own squad (Squad returns this), so a squad id compared against it is
    /// the castle's own Id.
    /// </summary>
    public class Castle : BaseDomainEntity, IStructure, IAreaEffectRecipient, IEntityWithRunes, IEntityWithPerks, 
        IEntityWithAttributes, IEntityWithElement, ISquad, IRestorable, IEntityWithBuffs, IEntityToBuff, IElementProvider, IEntityToCombine, IDamageSource,
        ITickConsumer
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly AreaEffectObserver _areaEffectObserver;
        private readonly ITickObserver _tickObserver;

        private readonly GoldService _goldService;
        private readonly IPerkService _perkService;
        private readonly IDamageForwardService _damageForwardService;
        private readonly ChainHitService _chainHitService;

        /// <summary>
        /// The health, perk, element and target blocks are all built over the same array: every
        /// castle part followed by every tower, with duplicates removed.
        /// </summary>
        private readonly HealthBlock<ICastlePart> _healthBlock;
        private readonly UnitedPerkBlock<ICastlePart> _perkBlock;
        private readonly UnitedElementProviderBlock _elementProviderBlock;
        private readonly RuneBlock _runeBlock;
        private readonly MultiTargetSetBlock _targetSetBlock;
        private readonly BuffBlock _buffBlock;

        /// <summary>
        /// Bit flags set by BlockAttack; they only accumulate through bitwise OR, and nothing in
        /// this class clears them.
        /// </summary>
        private AttackBlockerType _attackBlockerType;

        public event EventHandler<StrikeEventArgs> OnStrike;

        public event BuffEventHandler OnBuffAdded
        {
            add { }
            remove { }
        }

        public event BuffEventHandler OnBuffRemoved
        {
            add { }
            remove { }
        }

        public event EventHandler OnDismissed;

        public event EventHandler OnUpdated;

        public event EventHandler OnDestroyed;

        public event EventHandler OnRestored;

        public event EventHandler OnAllTowersReplaced;

        public event EventHandler OnPerksChanged;

        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;

        public event Action OnElementChanged
        {
            add { }
            remove { }
        }

        public IList<CastlePart> CastleParts { get; }
        public List<Tower> Towers { get; }

        /// <summary>
        /// Aims and IsEmpty come from the target set block, which covers parts and towers together.
        /// </summary>
        public List<IAttackTarget> Aims => _targetSetBlock.Aims;

        public bool IsEmpty => _targetSetBlock.IsEmpty;

        /// <summary>
        /// One entry per castle part location; as a HashSet, parts sharing a location count once.
        /// </summary>
        public HashSet<Point> Locations { get; }

        public Point CentralPosition;

        public string Title { get; }

        public List<Perk> Perks => _perkBlock.Perks;
        public List<Perk> RunePerks => _runeBlock.RunePerks;

        public int RuneSlotCount => _runeBlock.RuneSlotCount;

        /// <summary>
        /// Recomputed on every read; see GetCastleTags for how part and tower tags are combined.
        /// </summary>
        public string[] Tags => GetCastleTags();

        public Element Element => _elementProviderBlock.Element;

        public bool CanBeRestored => throw new NotSupportedException();

        public bool NeedRestore => _healthBlock.NeedRestore;

        public IRestoreProvider RestoreProvider => null;

        public int TimeToRestore => 0;

        public bool IsAlive => _healthBlock.IsAlive;

        public string[] AreaBuffCodes => _buffBlock.AreaBuffCodes;
        public AttackBlockerType AttackBlockerType => _attackBlockerType;

        public ISquad Squad => this;

        public bool IsOnPlayerSide => true;

        public string[] TargetTags => Array.Empty<string>();

        /// <summary>
        /// Health is the total over all parts and towers, through the Health branch of
        /// GetAttributeValue.
        /// </summary>
        public int Health => GetAttributeValue<int>(AttributeEnum.Health);

        public bool IsMissionObjective { get; }

        /// <summary>
        /// Combat ranges and damage type are taken from the first tower alone, so they follow
        /// whatever model that tower currently has, for example after ReplaceAllTowers.
        /// </summary>
        public float AttackRange => Towers[0].AttackRange;
        public float AgrRange => Towers[0].AgrRange;

        public DamageType DamageType => Towers[0].DamageType;

        /// <summary>
        /// Creates a castle from freshly finished parts: not united, no carried-over rune perks, a
        /// Neutral starting element, and initial perks taken only from the parts' building models.
        /// </summary>
        public Castle(IList<CastlePart> castleParts, IGameDataManager gameDataManager,
            TowerPlaceholderService towerPlaceholderService, IObstacleObserver obstacleObserver,
            MissionMessenger missionMessenger, ITargetObserver targetObserver, AreaEffectObserver areaEffectObserver,
            ITickObserver tickObserver, MissionStatisticService missionStatisticService, GoldService goldService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            ItemService itemService, IBuffFactory buffFactory, IBuffService buffService,
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver,
            INeuroObserver neuroObserver, CastleNameService castleNameService, IDeathObserver deathObserver,
            DamageService damageService)
            : this(false, castleParts, null, gameDataManager, 
                towerPlaceholderService, obstacleObserver,
                missionMessenger, areaEffectObserver, targetObserver,
                tickObserver, missionStatisticService, goldService, 
                perkService, damageForwardService, chainHitService, Domain.Element.Neutral,
                GetInitialPerks(castleParts, null, perkService),
                itemService, buffFactory, buffService, antiDecorationObserver, revealObserver, neuroObserver, castleNameService, deathObserver, damageService)
        {
        }

        /// <summary>
        /// Merges several castles into one new castle. Parts are united without duplicates, all
        /// rune perks move to the new rune block, the element is the strongest among the merged
        /// castles other than finishedCastle, and the initial perks are the parts' perks plus the
        /// rune perks with the neuro rune codes left out. GetUnitedCastleParts is evaluated twice,
        /// once for the parts and once for the perk list.
        /// </summary>
        public Castle(IList<Castle> castles, Castle finishedCastle, IGameDataManager gameDataManager,
            TowerPlaceholderService towerPlaceholderService, IObstacleObserver obstacleObserver,
            MissionMessenger missionMessenger, AreaEffectObserver areaEffectObserver, ITargetObserver targetObserver,
            ITickObserver tickObserver, MissionStatisticService missionStatisticService, GoldService goldService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            ItemService itemService, IBuffFactory buffFactory, IBuffService buffService,
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver,
            INeuroObserver neuroObserver, CastleNameService castleNameService, IDeathObserver deathObserver,
            DamageService damageService)
            : this(true, GetUnitedCastleParts(castles), 
                GetUnitedRunePerks(castles), gameDataManager, towerPlaceholderService, obstacleObserver,
                missionMessenger, areaEffectObserver, targetObserver, tickObserver, missionStatisticService, goldService,
                perkService, damageForwardService, chainHitService, GetElement(castles, finishedCastle),
                GetInitialPerks(GetUnitedCastleParts(castles), GetUnitedPerksFromRunes(castles), perkService),
                itemService, buffFactory, buffService, antiDecorationObserver, revealObserver, neuroObserver, castleNameService, deathObserver, damageService)
        {
            // The silver setting is read from the first part of finishedCastle; when it is
            // positive, the gold service unites the old castles' generators under the new castle's
            // Id.
            var silverPerKill = finishedCastle.CastleParts.First().GetAttributeValue<int>(AttributeEnum.SilverPerKill);
            if (silverPerKill > 0)
            {
                goldService.UnionGenerator(castles.Select(x => x.Id).ToArray(), Id);
            }

            // The old castles are disposed only after the new one has subscribed to the shared
            // parts and towers, so each old castle removes just its own handlers and stops
            // reacting to their destruction, while the new castle's handlers remain.
            foreach (var castle in castles) castle.Dispose();
        }

        /// <summary>
        /// Keeps every rune perk, including the neuro ones, so the rune block of the merged castle
        /// still holds all runes that were installed.
        /// </summary>
        private static List<Perk> GetUnitedRunePerks(IList<Castle> castles)
        {
            var perks = castles.SelectMany(x => x.RunePerks).ToList();
            return perks;
        }
        
        /// <summary>
        /// The same rune perks minus the three neuro codes; these feed the perk list, so a castle
        /// with a neuro rune and one other rune passes both to the rune block but only the other
        /// one to the perks.
        /// </summary>
        private static List<Perk> GetUnitedPerksFromRunes(IList<Castle> castles)
        {
            var perks = castles.SelectMany(x => x.RunePerks)
                .Where(x => x.Code != "perk_rune_neuro")
                .Where(x => x.Code != "perk_rune_neuro_tier_2")
                .Where(x => x.Code != "perk_rune_neuro_tier_3")
                .ToList();
            return perks;
        }

        private static List<CastlePart> GetUnitedCastleParts(IList<Castle> castles)
        {
            // Distinct drops a part that appears in more than one source castle, so it is bound
            // and counted once.
            var parts = castles.SelectMany(x => x.CastleParts).Distinct().ToList();
            return parts;
        }

        /// <summary>
        /// Shared setup for both public constructors. The order matters: parts must know the castle
        /// before towers are created, towers must exist before the combined entity array is built,
        /// and every block below depends on that array.
        /// </summary>
        private Castle(bool isUnited, IList<CastlePart> castleParts, List<Perk> initialRunePerks, IGameDataManager gameDataManager,
            TowerPlaceholderService towerPlaceholderService, IObstacleObserver obstacleObserver,
            MissionMessenger missionMessenger, AreaEffectObserver areaEffectObserver, ITargetObserver targetObserver,
            ITickObserver tickObserver, MissionStatisticService missionStatisticService, GoldService goldService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, 
            Element initialElement, List<Perk> initialPerks, ItemService itemService, IBuffFactory buffFactory, 
            IBuffService buffService, IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver,
            INeuroObserver neuroObserver, CastleNameService castleNameService, IDeathObserver deathObserver, 
            DamageService damageService) : base(EntityType.Castle)
        {
            Title = castleNameService.GetFreeName();
            CastleParts = castleParts;
            _missionMessenger = missionMessenger;
            _areaEffectObserver = areaEffectObserver;
            _tickObserver = tickObserver;
            _goldService = goldService;
            _perkService = perkService;
            _damageForwardService = damageForwardService;
            _chainHitService = chainHitService;

            // One objective part is enough to make the whole castle a mission objective, and the
            // flag is passed on to every part and to each tower as it is created or re-pointed.
            var isMissionObjective = castleParts.Any(x => x.BuildingModel.IsMissionObjective);
            IsMissionObjective = isMissionObjective;

            // A part with no Structure yet is told its group has finished; a part whose Structure
            // is already set is re-pointed to this castle with UpdateCastle instead.
            foreach (var part in CastleParts)
            {
                if (part.Structure == null)
                {
                    part.OnGroupFinished(this, isMissionObjective);
                }
                else
                {
                    part.UpdateCastle(this, isMissionObjective);
                }

                part.OnDestroyed += CastlePartOnDestroyed;
            }

            // Computed from the parts before any tower exists; see CalculateCentralPosition.
            this.CentralPosition = this.CalculateCentralPosition(CastleParts);

            Locations = new HashSet<Point>();
            foreach (var castlePart in CastleParts)
            {
                Locations.Add(castlePart.Location);
            }

            Towers = CreateTowers(CastleParts, Id, towerPlaceholderService, gameDataManager, obstacleObserver, targetObserver,
                tickObserver, missionStatisticService, isUnited, antiDecorationObserver, revealObserver, isMissionObjective, deathObserver, itemService, buffFactory, buffService, damageService);

            // Union keeps order, so entities[0] is the first castle part, which supplies the tags
            // for the perk block below; the towers come after all parts.
            var entities = CastleParts.Union(Towers.Cast<ICastlePart>()).ToArray();

            _healthBlock = new HealthBlock<ICastlePart>(entities);
            var tags = entities[0].GetAttributeValue<string[]>(AttributeEnum.Tags);
            _perkBlock = new UnitedPerkBlock<ICastlePart>(PerkTarget.Castle, tags, entities, perkService, initialPerks,
                initialElement);
            _elementProviderBlock = new UnitedElementProviderBlock(this, missionMessenger, entities);

            // Rune slots are the sum of every part's current RuneSlots plus the global setting;
            // for example, three parts with one slot each and a setting of 2 give five slots.
            var runeSlots = CastleParts.Sum(x => x.GetAttributeCurrentValue<int>(AttributeEnum.RuneSlots));
            runeSlots += gameDataManager.Settings.CastleAdditionalRuneSlotCount;
            _runeBlock = new RuneBlock(this, EntityType, runeSlots, perkService, neuroObserver, initialRunePerks);

            _targetSetBlock = new MultiTargetSetBlock(entities);
            // Relays target-set updates with the castle, not the block, as the sender.
            _targetSetBlock.OnUpdated += (sender, e) => { OnUpdated?.Invoke(this, e); };

            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService, false);

            // These subscriptions and registrations are undone in Disposed; Register adds the
            // castle as an area effect recipient.
            _missionMessenger.OnOrxKilled += OrxKilled;
            _tickObserver.RegisterTickConsumer(this);
            Register();
        }

        /// <summary>
        /// Pays silver for kills made by this castle. Because Squad is the castle itself, only
        /// murderers whose squad Id equals this Id count; kills with no murderer or no squad are
        /// ignored, and a zero SilverPerKill on the first part also stops here.
        /// </summary>
        private void OrxKilled(object sender, UnitKilledEventArgs e)
        {
            if (e.Murderer?.Squad == null || e.Murderer.Squad.Id != Squad.Id)
            {
                return;
            }

            var silverPerKill = CastleParts.First().GetAttributeValue<int>(AttributeEnum.SilverPerKill);
            if (silverPerKill == 0)
            {
                return;
            }

            _goldService.UpdateSilverGenerator(Id, silverPerKill, CentralPosition, Locations.ToArray());
        }

        /// <summary>
        /// Collects perk codes from all parts' building models without duplicate codes, resolves
        /// each through the perk service, appends any carried-over rune perks, then strips the
        /// three neuro rune perks so they do not enter the perk block at creation.
        /// </summary>
        private static List<Perk> GetInitialPerks(IList<CastlePart> castleParts, List<Perk> initialRunePerks,
            IPerkService perkService)
        {
            var perks = new List<Perk>();
            var perkCodes = castleParts.SelectMany(x => x.BuildingModel.Perks).Distinct().ToArray();
            perks.AddRange(perkCodes.Select(perkService.GetPerk));
            
            if (initialRunePerks != null)
            {
                perks.AddRange(initialRunePerks);
            }

            perks.RemoveAll(x => x.Code == "perk_rune_neuro_tier_3");
            perks.RemoveAll(x => x.Code == "perk_rune_neuro_tier_2");
            perks.RemoveAll(x => x.Code == "perk_rune_neuro");
            
            return perks;
        }

        /// <summary>
        /// Returns the towers owned by this castle and subscribes to their destruction. A single
        /// part whose building model has no sides gets four towers of its own; every other layout
        /// takes towers from placeholders prepared by the placeholder service.
        /// </summary>
        private List<Tower> CreateTowers(IList<CastlePart> castleParts, Guid castleId,
            TowerPlaceholderService towerPlaceholderService, IGameDataManager gameDataManager,
            IObstacleObserver obstacleObserver, ITargetObserver targetObserver, ITickObserver tickObserver,
            MissionStatisticService missionStatisticService, bool isUnited, 
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver, bool isMissionObjective, 
            IDeathObserver deathObserver, ItemService itemService, IBuffFactory buffFactory, IBuffService buffService,
            DamageService damageService)
        {
            var towers = new List<Tower>();
            
            // Single standalone part: one tower per diagonal quadrant around the part. For a part
            // at (10, 10) with cell (cx, cy), the first tower stands at (9.6, 9.6) with the cells
            // (cx-2, cy-2), (cx-1, cy-2), (cx-2, cy-1) and (cx-1, cy-1); the other three mirror
            // this with +0.4 offsets and +1/+2 cell offsets.
            if (castleParts.Count == 1 && castleParts[0].BuildingModel.Sides.IsNullOrEmpty())
            {
                var location = castleParts[0].Location;
                var stepAndCorners = new List<Tuple<Vector2, Cell[]>>();
                var cell = location.ToCell();
                var step = 0.4f;

                stepAndCorners.Add(new Tuple<Vector2, Cell[]>(
                    new Vector2(location.X - step, location.Y - step),
                    new Cell[]{new Cell(cell.x - 2, cell.y - 2), new Cell(cell.x - 1, cell.y - 2),
                        new Cell(cell.x - 2, cell.y - 1), new Cell(cell.x - 1, cell.y - 1)}));
                stepAndCorners.Add(new Tuple<Vector2, Cell[]>(
                    new Vector2(location.X + step, location.Y - step),
                    new Cell[]{new Cell(cell.x + 2, cell.y - 2), new Cell(cell.x + 1, cell.y - 2),
                        new Cell(cell.x + 2, cell.y - 1), new Cell(cell.x + 1, cell.y - 1)}));
                stepAndCorners.Add(new Tuple<Vector2, Cell[]>(
                    new Vector2(location.X - step, location.Y + step),
                    new Cell[]{new Cell(cell.x - 2, cell.y + 2), new Cell(cell.x - 1, cell.y + 2),
                        new Cell(cell.x - 2, cell.y + 1), new Cell(cell.x - 1, cell.y + 1)}));
                stepAndCorners.Add(new Tuple<Vector2, Cell[]>(
                    new Vector2(location.X + step, location.Y + step),
                    new Cell[]{new Cell(cell.x + 2, cell.y + 2), new Cell(cell.x + 1, cell.y + 2),
                        new Cell(cell.x + 2, cell.y + 1), new Cell(cell.x + 1, cell.y + 1)}));

                for (var i = 0; i < stepAndCorners.Count; i++)
                {
                    var tower = new Tower(stepAndCorners[i].Item1, this, stepAndCorners[i].Item2, isMissionObjective, 
                        gameDataManager, obstacleObserver, targetObserver, tickObserver, _missionMessenger,
                        missionStatisticService, _perkService, _damageForwardService, _chainHitService,
                        antiDecorationObserver, revealObserver, deathObserver, itemService, buffFactory, buffService, damageService);
                    towers.Add(tower);
                }
            }
            else
            {
                // Placeholders are matched by castle id, so only those the service tagged with
                // this castle's id are used.
                towerPlaceholderService.PrepareTowerPlaceholdersForCastle(castleParts, castleId);
                var castlePlaceholders = towerPlaceholderService.TowerPlaceholders.Values.Where(x => x.CastleIds.Contains(castleId));

                foreach (var placeholder in castlePlaceholders)
                {
                    Tower tower;
                    // An empty placeholder gets a new tower stored back into it. A filled
                    // placeholder is reused only for a united castle, and its tower is re-pointed
                    // to this castle; otherwise a filled placeholder is skipped, so this castle
                    // does not take that tower.
                    if (placeholder.Tower == null)
                    {
                        tower = new Tower(placeholder.Corner, this, isMissionObjective, gameDataManager, obstacleObserver,
                            targetObserver, tickObserver, _missionMessenger, missionStatisticService, _perkService, _damageForwardService, _chainHitService,
                            antiDecorationObserver, revealObserver, deathObserver, itemService, buffFactory, buffService, damageService);
                        placeholder.SetTower(tower);
                    }
                    else if (isUnited)
                    {
                        tower = placeholder.Tower;
                        tower.UpdateCastle(this, isMissionObjective);
                    }
                    else
                    {
                        continue;
                    }

                    towers.Add(tower);
                }
            }

            foreach (var tower in towers)
            {
                tower.OnDestroyed += TowerOnDestroyed;
            }

            return towers;
        }

        /// <summary>
        /// Each tick advances only the buff block.
        /// </summary>
        public void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            _buffBlock.OnUpdate(gameSpeed, deltaTime);
        }

        /// <summary>
        /// Records the blocker flags and tells every tower that attacks are blocked.
        /// </summary>
        public void BlockAttack(AttackBlockerType attackBlockerType)
        {
            _attackBlockerType |= attackBlockerType;

            foreach (var tower in Towers)
            {
                tower.AttackBlocked();
            }
        }

        public bool CanAddRune(string runeCode)
        {
            return _runeBlock.CanAddRune(runeCode);
        }

        /// <summary>
        /// A rune that the rune block rejects is ignored without any signal to the caller.
        /// </summary>
        public void AddRune(string runeCode)
        {
            if (CanAddRune(runeCode))
            {
                _runeBlock.AddRune(runeCode);
            }
        }

        /// <summary>
        /// The part whose building model has the most sides counts as central; on a tie,
        /// OrderByDescending is stable, so the earliest such part in the list wins.
        /// </summary>
        private Point CalculateCentralPosition(IList<CastlePart> castleParts)
        {
            // Central castle part has max count sides
            var centralCastlePart = castleParts.OrderByDescending(x => x.BuildingModel.Sides.Length).First();
            return centralCastlePart.Location;
        }

        public void Register()
        {
            _areaEffectObserver.RegisterRecipient(this);
        }

        /// <summary>
        /// Area perks go straight to the perk block; unlike AddPerk, this raises no OnPerksChanged.
        /// </summary>
        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null) _perkBlock.AddPerk(areaEffect.Perk);
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null) _perkBlock.RemovePerk(areaEffect.Perk);
        }

        private void TowerOnDestroyed(object sender, EventArgs e)
        {
            CheckDestroyed();
        }

        private void CastlePartOnDestroyed(object sender, EventArgs e)
        {
            CheckDestroyed();
        }

        /// <summary>
        /// Called when any part or tower is destroyed; it acts only once the health block reports
        /// the castle as not alive, then raises OnDismissed and OnDestroyed and posts a
        /// CastleDestroyedEventArgs to the mission messenger.
        /// </summary>
        private void CheckDestroyed()
        {
            if (_healthBlock.IsAlive)
            {
                return;
            }

            OnDismissed?.Invoke(this, EventArgs.Empty);
            OnDestroyed?.Invoke(this, EventArgs.Empty);
            _missionMessenger.Invoke(new CastleDestroyedEventArgs(this));
        }

        public void OnTowerRestored()
        {
            CheckRestored();
        }

        public void OnCastlePartRestored()
        {
            CheckRestored();
        }

        /// <summary>
        /// Raises OnRestored only while the health block counts exactly one living entity; with
        /// zero, two or more it returns without raising, so restoring a second part or tower does
        /// not raise it again.
        /// </summary>
        private void CheckRestored()
        {
            if (_healthBlock.AliveEntitiesCount != 1)
            {
                return;
            }

            OnRestored?.Invoke(this, EventArgs.Empty);
        }

        public bool CanReplaceAllTowers()
        {
            return true;
        }

        /// <summary>
        /// Every tower gets the same model, then every part takes the element of the first tower so
        /// parts and towers match.
        /// </summary>
        public void ReplaceAllTowers(string towerCode)
        {
            var towerModel = GameDataManager.Instance.Towers.GetItem(towerCode);
            foreach (var tower in Towers)
            {
                tower.ChangeModel(towerModel);
            }

            foreach (var part in CastleParts)
            {
                part.SetElement(Towers[0].Element);
            }

            OnAllTowersReplaced?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Health and RuneSlots fold basic values across all entities: part 0 gives the starting
        /// value, then the other parts and all towers each pass it through
        /// AddToAttributeBasicValue. With two parts and four towers, the value passes through six
        /// entities. Any other attribute is the first tower's basic value.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attributeEnum)
        {
            if (attributeEnum == AttributeEnum.Health || attributeEnum == AttributeEnum.RuneSlots)
            {
                T value = CastleParts[0].GetAttributeBasicValue<T>(attributeEnum);
                
                for (int i = 1; i < CastleParts.Count; i++)
                {
                    value = CastleParts[i].AddToAttributeBasicValue(attributeEnum, value);
                }

                for (int i = 0; i < Towers.Count; i++)
                {
                    value = Towers[i].AddToAttributeBasicValue(attributeEnum, value);
                }

                return value;
            }

            return Towers[0].GetAttributeBasicValue<T>(attributeEnum);
        }

        /// <summary>
        /// Health and RuneSlots resolve through GetTotalAttributeValue, so the current-value
        /// variant below returns the same total; other attributes come from the first tower.
        /// </summary>
        public T GetAttributeValue<T>(AttributeEnum attributeEnum)
        {
            if (attributeEnum == AttributeEnum.Health || attributeEnum == AttributeEnum.RuneSlots)
            {
                return this.GetTotalAttributeValue<T>(attributeEnum);
            }

            return Towers[0].GetAttributeValue<T>(attributeEnum);
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum)
        {
            if (attributeEnum == AttributeEnum.Health || attributeEnum == AttributeEnum.RuneSlots)
            {
                return this.GetTotalAttributeValue<T>(attributeEnum);
            }

            return Towers[0].GetAttributeCurrentValue<T>(attributeEnum);
        }

        public T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// True only when every tower and every part reports the attribute as default.
        /// </summary>
        public bool IsValueDefault(AttributeEnum attributeCode)
        {
            return Towers.All(x => x.IsValueDefault(attributeCode)) &&
                   CastleParts.All(x => x.IsValueDefault(attributeCode));
        }

        /// <summary>
        /// Same fold as the basic-value branch, but over full values: part 0's value, then
        /// AddToAttributeValue on each later part and then on each tower.
        /// </summary>
        public T GetTotalAttributeValue<T>(AttributeEnum attributeEnum)
        {
            T value = CastleParts[0].GetAttributeValue<T>(attributeEnum);

            for (int i = 1; i < CastleParts.Count; i++)
            {
                value = CastleParts[i].AddToAttributeValue(attributeEnum, value);
            }

            for (int i = 0; i < Towers.Count; i++)
            {
                value = Towers[i].AddToAttributeValue(attributeEnum, value);
            }
            return value;
        }

        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement)
        {
            throw new NotSupportedException();
        }

        public bool CanAddNewPerk(Perk perk)
        {
            return _perkBlock.CanAddNewPerk(perk);
        }
        
        public void AddPerk(Perk perk)
        {
            _perkBlock.AddPerk(perk);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public void AddPerks(List<Perk> perks)
        {
            _perkBlock.AddPerks(perks);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemovePerk(Perk perk)
        {
            _perkBlock.RemovePerk(perk);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemovePerks(List<Perk> perks)
        {
            _perkBlock.RemovePerks(perks);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike AddPerk and RemovePerk, ReplacePerk, BlockPerk and SetElement do not raise
        /// OnPerksChanged.
        /// </summary>
        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            _perkBlock.ReplacePerk(currentPerk, nextPerk);
        }

        public void BlockPerk(string perkCode)
        {
            _perkBlock.BlockPerk(perkCode);
        }

        public void SetElement(Element element)
        {
            _perkBlock.SetElement(element);
        }

        /// <summary>
        /// The same heal info is applied to every part and then every tower.
        /// </summary>
        public void Vampire(VampireHealInfo vampireHealInfo)
        {
            for (int i = 0; i < CastleParts.Count; i++)
            {
                CastleParts[i].Heal(vampireHealInfo);
            }

            for (int i = 0; i < Towers.Count; i++)
            {
                Towers[i].Heal(vampireHealInfo);
            }
        }

        public void Restore()
        {
            if (NeedRestore)
            {
                _healthBlock.Restore();
            }
        }

        /// <summary>
        /// Damage aimed at the castle is forwarded to one aim chosen at random from the target set.
        /// </summary>
        public void Damage(IDamageInfo damageInfo)
        {
            Aims?.ElementAt(RandomHelper.TrueRnd.Next(_targetSetBlock.Aims.Count))?.Damage(damageInfo);
        }

        public void AddBuff(IBuffData buffData)
        {
            _buffBlock.AddBuff(buffData, false);
        }

        public void RemoveBuff(string buffGroupCode)
        {
            _buffBlock.RemoveBuff(buffGroupCode);
        }

        public void BuffAdded(IBuff buff)
        {
        }

        public void BuffRemoved(IBuff buff)
        {
        }

        /// <summary>
        /// While Towers is still unassigned during construction, tags come from the first part
        /// alone; afterwards only the tags shared by the first part and the first tower remain.
        /// </summary>
        private string[] GetCastleTags()
        {
            if (Towers != null)
            {
                return CastleParts[0].Tags.Intersect(Towers[0].Tags).ToArray();
            }

            return CastleParts[0].Tags;
        }

        /// <summary>
        /// finishedCastle is excluded by Id when picking the strongest element of the merged
        /// castles.
        /// </summary>
        private static Element GetElement(IList<Castle> castles, Castle finishedCastle)
        {
            return Domain.Element.GetStrongest(castles.Where(x => x.Id != finishedCastle.Id).Select(x => x.Element).ToArray());
        }

        /// <summary>
        /// Undoes the constructor's wiring: stops listening for kills, raises OnDismissed, disposes
        /// every block, leaves the area effect and tick observers, and detaches from part and tower
        /// destruction events. Detaching matters after a merge, because the same parts and towers
        /// go on living under the new castle.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();

            _missionMessenger.OnOrxKilled -= OrxKilled;
            OnDismissed?.Invoke(this, EventArgs.Empty);
            _perkBlock.Dispose();
            _buffBlock.Dispose();
            _elementProviderBlock.Dispose();
            _targetSetBlock.Dispose();
            _runeBlock.Dispose();
            _areaEffectObserver.RemoveRecipient(this);
            _tickObserver.RemoveTickConsumer(this);

            foreach (var part in CastleParts)
            {
                part.OnDestroyed -= CastlePartOnDestroyed;
            }

            foreach (var tower in Towers)
            {
                tower.OnDestroyed -= TowerOnDestroyed;
            }
        }
    }
}
