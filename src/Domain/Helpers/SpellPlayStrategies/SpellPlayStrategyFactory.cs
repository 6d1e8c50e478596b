/*
 * Chooses the play strategy for a card. Strategies that hold no per-spell data are built once in
 * the constructor and reused. AntiRoad, CampToTile, no-target and default strategies are built on
 * each call because they take the spell model. The rules are tried in this order: universal-tagged
 * cards are unplayable, non-spell or unresolvable cards get null, then the first spell's type
 * picks a dedicated strategy, and otherwise the presence of spawn targets selects the no-target or
 * default strategy.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class SpellPlayStrategyFactory
    {
        /// <summary>
        /// Static and stateless, so one instance serves all factories.
        /// </summary>
        private static readonly UnplayableSpellPlayStrategy _unplayableSpellStrategy = new UnplayableSpellPlayStrategy();

        private readonly IGameDataManager _gameDataManager;
        private readonly CastleService _castleService;
        private readonly IMissionDataManager _missionDataManager;

        /// <summary>
        /// These shared instances read live service state on each call, so reusing them across
        /// cards is consistent.
        /// </summary>
        private readonly RestoreSpellPlayStrategy _restoreSpellPlayStrategy;
        private readonly ElementSwitchSpellPlayStrategy _elementSwitchSpellPlayStrategy;
        private readonly AboveTheLawSpellPlayStrategy _aboveTheLawSpellPlayStrategy;
        private readonly FortificationSpellPlayStrategy _fortificationSpellPlayStrategy;
        private readonly CreateCircleSpellPlayStrategy _createCircleSpellPlayStrategy;
        private readonly StartContractSpellPlayStrategy _startContractSpellPlayStrategy;

        /// <summary>
        /// Most services are passed straight into the strategies built here; only the game data
        /// manager, castle service and mission data manager are kept for per-call construction.
        /// </summary>
        public SpellPlayStrategyFactory(IGameDataManager gameDataManager, FortificationService fortificationService, CastleService castleService, IMissionDataManager missionDataManager, ICircleService circleService, WonderTargetObserver wonderTargetObserver, WarriorService warriorService, ITargetObserver targetObserver)
        {
            _gameDataManager = gameDataManager;
            _castleService = castleService;
            _missionDataManager = missionDataManager;
            _restoreSpellPlayStrategy = new RestoreSpellPlayStrategy(missionDataManager, castleService, warriorService);
            _elementSwitchSpellPlayStrategy = new ElementSwitchSpellPlayStrategy(missionDataManager, castleService, warriorService);
            _aboveTheLawSpellPlayStrategy = new AboveTheLawSpellPlayStrategy(missionDataManager);
            _fortificationSpellPlayStrategy = new FortificationSpellPlayStrategy(missionDataManager, fortificationService);
            _createCircleSpellPlayStrategy = new CreateCircleSpellPlayStrategy(circleService);
            _startContractSpellPlayStrategy = new StartContractSpellPlayStrategy(wonderTargetObserver, targetObserver);
        }

        /// <summary>
        /// Callers must handle a null result, which means the card is not a resolvable spell.
        /// </summary>
        public ISpellPlayStrategy GetStrategy(ICardData cardData)
        {
            // This check comes before the spell check, so a tagged card is unplayable even if it
            // is a valid spell.
            if (!string.IsNullOrEmpty(cardData.UniversalCardTag))
            {
                return _unplayableSpellStrategy;
            }

            // Only Spells[0] is looked up, so a card with several spells is classified by its
            // first one alone. Short-circuit order keeps the indexing safe when the array is null
            // or empty.
            if (!cardData.CardType.IsSpell()
                || cardData.Spells == null
                || cardData.Spells.Length == 0
                || !_gameDataManager.Spells.TryGetItem(cardData.Spells[0], out SpellModel spellModel))
            {
                return null;
            }

            // Spell types not listed here fall through to the target-based choice below.
            switch (spellModel.SpellType)
            {
                case GameData.Enums.SpellType.Restore:
                    return _restoreSpellPlayStrategy;
                case GameData.Enums.SpellType.ElementSwitch:
                    return _elementSwitchSpellPlayStrategy;
                case GameData.Enums.SpellType.AboveTheLaw:
                    return _aboveTheLawSpellPlayStrategy;
                case GameData.Enums.SpellType.AntiRoad:
                    // A new instance is built per call because it takes the resolved spell model.
                    return new AntiRoadSpellPlayStrategy(spellModel, _missionDataManager);
                case GameData.Enums.SpellType.Fortification:
                    return _fortificationSpellPlayStrategy;
                case GameData.Enums.SpellType.CampToTile:
                    return new CampToTileSpellPlayStrategy(spellModel, _missionDataManager);
                case GameData.Enums.SpellType.CreateCircle:
                    return _createCircleSpellPlayStrategy;
                case GameData.Enums.SpellType.StartContract:
                    return _startContractSpellPlayStrategy;
            }

            // A null or empty target list means the spell needs no target.
            if (cardData.CardSpawnTargets == null || cardData.CardSpawnTargets.Count == 0)
            {
                return new NoTargetSpellPlayStrategy(spellModel);
            }

            // Every remaining spell that has targets uses the generic existence and target checks.
            return new DefaultTargetSpellPlayStrategy(spellModel, _missionDataManager, _castleService);
        }
    }
}
