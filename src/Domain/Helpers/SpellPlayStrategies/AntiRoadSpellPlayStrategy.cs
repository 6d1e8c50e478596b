/*
 * Decides whether an AntiRoad spell can be cast. It needs at least one card with roads in hand, or
 * in hand, deck or discard when the spell applies to all player cards. It never takes a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies {
    public class AntiRoadSpellPlayStrategy : ISpellPlayStrategy {
        private readonly IMissionDataManager _missionDataManager;
        private readonly SpellModel _spellModel;
        
        public SpellType SpellType => SpellType.AntiRoad;

        public AntiRoadSpellPlayStrategy( SpellModel spellModel, IMissionDataManager missionDataManager ) {
            _spellModel = spellModel;
            _missionDataManager = missionDataManager;
        }
        
        public bool CanPlay(ICardData cardData) {

            // A set, so ids that appear in more than one pile are checked once.
            var roadCardIds = new HashSet<Guid>( _missionDataManager.HandCards );
            if ( AntiRoadSpell.AppliedToAllPlayerCards( _spellModel, _missionDataManager ) ) {
                //To sum we need to add all card in deck
                roadCardIds.UnionWith( _missionDataManager.DeckCards );
                roadCardIds.UnionWith( _missionDataManager.DiscardedCards );
            }

            // Each id is looked up in MissionCards, and one card with roads is enough.
            return roadCardIds.Any( x => _missionDataManager.MissionCards[x].CardData.HasRoads );
        }

        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity) {
            return false;
        }
    }
}
