/*
 * A warrior unit that adds a skin name and a reveal range to BaseWarrior. Commanders keep the skin
 * they were created or updated with, while other warriors follow the animation preset of each new
 * model. Reveal registration is re-evaluated when the RevealRange attribute changes and on
 * destruction or restoration; each check registers the warrior only while alive with a positive
 * range and removes it otherwise.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using SceneMain.Mediators;
using System;

namespace Orx.Core.Domain
{
    public sealed class Warrior : BaseWarrior, IUnitWithSkin, IRevealEntity
    {
        private readonly RevealObserver _revealObserver;
        private int _revealRange;
        /// <summary>
        /// Fixed at construction; UpdateCommander changes the skin but never this flag.
        /// </summary>
        private bool _isCommander;

        public int RevealRange => _revealRange;
        public string CurrentSkinName { get; private set; }

        public event EventHandler<SkinChangedEventArgs> OnSkinChanged;

        public Warrior(
            IUnitData unitData,
            Cell position,
            Cell orderedPosition,
            ICamp camp,
            IUnitSquad unitSquad,
            string commanderSkinName,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            PathService pathService,
            IDayNightService dayNightService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            RevealObserver revealObserver,
            DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver) : base(
                unitData, 
                position,
                orderedPosition, 
                camp, 
                unitSquad, 
                true,
                true,
                missionMessenger,
                gameDataManager,
                targetObserver,
                missionStatisticService,
                itemService,
                perkService,
                damageForwardService,
                pathService,
                dayNightService,
                chainHitService,
                buffFactory,
                buffService,
                revealObserver, 
                damageService,
                targetScanBlockFactory,
                tickObserver,
                deathObserver)
        {
            _revealObserver = revealObserver;
            _revealRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.RevealRange);
            // ?? only replaces null, so an empty commander name becomes the skin while
            // _isCommander stays false.
            CurrentSkinName = commanderSkinName ?? Data.AnimationPresetCode;
            _isCommander = !string.IsNullOrEmpty(commanderSkinName);
        }

        public void SendToFightClub(Cell orderedPosition, ICamp fightClubCamp)
        {
            // The ordered position is updated before the camp is swapped.
            UpdateOrderedPosition(orderedPosition);
            ChangeCamp(fightClubCamp);
        }

        public void UpdateCommander(string skinName)
        {
            ChangeSkin(skinName);
        }

        private void ChangeSkin(string skinName)
        {
            // Same-name calls return early, so OnSkinChanged fires only on a real change; the
            // event is raised with a null sender.
            if(CurrentSkinName == skinName)
            {
                return;
            }

            CurrentSkinName = skinName;
            OnSkinChanged?.Invoke(null, new SkinChangedEventArgs(skinName));
        }

        public override void ChangeModel(IUnitData newData, Perk perkToAdd = null)
        {
            base.ChangeModel(newData, perkToAdd);
            // Commanders keep their skin across model changes; others switch to the new model's
            // preset, raising OnSkinChanged when it differs.
            if (!_isCommander)
            {
                ChangeSkin(newData.AnimationPresetCode);
            }
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeEnum, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeEnum, newValue, oldValue);
            // Only RevealRange is handled: the cached range is updated first so
            // UpdateRevealObserver sees the new value, e.g. dropping to 0 removes the warrior from
            // the observer.
            if(attributeEnum == AttributeEnum.RevealRange)
            {
                _revealRange = newValue;
                UpdateRevealObserver();
            }
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            UpdateRevealObserver();
        }

        protected override void Restored()
        {
            base.Restored();
            UpdateRevealObserver();
        }

        private void UpdateRevealObserver()
        {
            // A dead warrior, or one with range 0 or below, is deleted instead; with no observer
            // both branches do nothing.
            if(AliveState == AliveState.Alive && RevealRange > 0)
            {
                _revealObserver?.RegisterRevealEntity(this);
            }
            else
            {
                _revealObserver?.DeleteRevealEntity(this);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Removal runs on every dispose, whatever the alive state or range.
            _revealObserver.DeleteRevealEntity(this);
        }
    }
}
