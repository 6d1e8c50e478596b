/*
 * Implements a boss whose casting steals the first card of the mission deck and adds a configured
 * item. It records the id of every stolen card and counts every added item. When the preparing
 * state is built, it calls RemoveAddedBossItems and then ReturnStolenCards to reverse those
 * effects. CanStartDay holds the day back only while this boss is alive, casting and not being
 * disposed.
 */
using System.Collections.Generic;
using System;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Common;
using UnityEngine;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Units.BossTrixturgh.States;
using Orx.Core.Domain.Factories;

namespace Orx.Core.Domain.Units.BossTrixturgh
{
    public class BossTrixturghUnit : BaseBossWithObstacle
    {
        /// <summary>
        /// Ids of cards taken by StealCard since the last ReturnStolenCards. Because it is a set,
        /// an id recorded twice is returned only once.
        /// </summary>
        private HashSet<Guid> _blockedCards = new HashSet<Guid>();

        private readonly ItemService _itemService;
        private readonly IPlayerDeckService _playerDeckService;
        private readonly IMissionDataManager _missionDataManager;

        /// <summary>
        /// Counts AddBossItem calls since the last RemoveAddedBossItems, so the same number of
        /// items can be used up later.
        /// </summary>
        private int _addedItemCount;
        private string _itemCode;

        public event EventHandler<CardStolenEventArgs> OnCardStolen;

        public BossTrixturghUnit(
            IUnitData unitData,
            Vector2 position,
            IUnitSquad unitSquad,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            BossService bossService,
            OrxService orxService,
            ReserveLocationService reserveLocationService,
            FogService fogService,
            ItemService itemService,
            IPlayerDeckService playerDeckService,
            ObstacleObserver obstacleObserver,
            IMissionDataManager missionDataManager,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            ITickObserver tickObserver,
            IDeathObserver deathObserver)
            : base(unitData, position, unitSquad, missionMessenger, gameDataManager, targetObserver, missionStatisticService, reserveLocationService, fogService, obstacleObserver, bossService, itemService,perkService, damageForwardService, chainHitService, buffFactory, orxService, buffService, tickObserver, deathObserver)
        {
            _itemService = itemService;
            // The item code is read from the boss settings once, at construction, and every add
            // and use afterwards goes through it.
            _itemCode = bossService.BossModel.Settings["ItemCode"];
            _playerDeckService = playerDeckService;
            _missionDataManager = missionDataManager;
        }

        /// <summary>
        /// Returns false only when the boss is not disposing, is in the Casting state and is not
        /// dead. Any one of these conditions failing lets the day start.
        /// </summary>
        public override bool CanStartDay()
        {
            return IsDisposing
                || CurrentState.Code != RegularBossStateCode.Casting
                || AliveState == AliveState.Dead;
        }

        public void AddBossItem()
        {
            _itemService.AddItem(_itemCode);
            _addedItemCount++;
        }

        public void StealCard()
        {
            // With an empty deck nothing is stolen, no id is recorded and OnCardStolen is not
            // raised.
            if (_missionDataManager.DeckCards.Count > 0)
            {
                // The card at index 0 of DeckCards is always the one taken.
                var cardId = _missionDataManager.DeckCards[0];
                _playerDeckService.StealCard(cardId);
                _blockedCards.Add(cardId);

                OnCardStolen?.Invoke(
                    this,
                    new CardStolenEventArgs(cardId));
            }
        }

        public void ReturnStolenCards()
        {
            // Every recorded card goes back through the deck service, using the boss's current
            // Location.
            foreach (var card in _blockedCards)
            {
                _playerDeckService.ReturnStolenCard(card, Location);
            }
            // Clearing the set stops a later call from returning the same cards again.
            _blockedCards.Clear();
        }

        public void RemoveAddedBossItems()
        {
            // The loop calls UseItem once per recorded add. For example, two casts leave the count
            // at 2, so two items are used and the count resets to 0.
            for (var i = 0; i < _addedItemCount; i++)
                _itemService.UseItem(_itemCode);

            _addedItemCount = 0;
        }
    }
}
