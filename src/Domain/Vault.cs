/*
 * Models a neutral map building that, once opened, runs a quest tied to it and may act as an
 * element provider. Construction reserves the vault's location and builds the quest block from the
 * building's vault model, but does not start the quest. Opening switches the vault on, starts the
 * quest, announces the vault's element unless it is Neutral, and then reports the opening to the
 * mission messenger. Unfogging runs the base building's unfog and then raises OnUnfogged.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.LocalizationData;
using Orx.Core.Domain.Wonders;

namespace Orx.Core.Domain
{
    public class Vault : BaseNeutralBuilding, IEntityWithQuests, IElementProvider, IEntityWithElement
    {
        /// <summary>
        /// Translation key handed to the quest block as its unlock description.
        /// </summary>
        private const string UnlockDescriptionTranslation = "VaultUnlockQuest";
        private readonly QuestBlock _questBlock;
        private readonly MissionMessenger _missionMessenger;
        public bool IsActive { get; private set; }
        /// <summary>
        /// Hides the base model behind its vault-specific view. Because of the as-cast, it is null
        /// if the base model does not implement the vault model interface.
        /// </summary>
        public new GameData.Interfaces.IVaultModel BuildingModel => base.BuildingModel as GameData.Interfaces.IVaultModel;
        public string Title => LocalizationDataManager.Translate(BuildingModel.TitleTranslation);
        public string DescriptionTranslation => BuildingModel.DescriptionTranslation;
        public IQuestLine QuestLine => _questBlock;
        public string Icon => BuildingModel.IndicatorIconName;
        public Element Element { get; }

        public Vault(Point location, TileBuilding tileBuilding, string questCode,
            GameData.Models.VaultSettingsModel settings, GameData.IGameDataManager gameDataManager,
            ObstacleObserver obstacleObserver, MissionStatisticService missionStatisticService, IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager, MissionMessenger missionMessenger, CampaignService campaignService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, IAntiDecorationObserver antiDecorationObserver,
            IQuestObserver questObserver, ReserveLocationService reserveLocationService, IDeathObserver deathObserver) :
            base(gameDataManager.Buildings.GetItem(tileBuilding.BuildingCode), location, settings.IsHidden, false, false, gameDataManager,
                missionStatisticService, damageForwardService, chainHitService, missionMessenger, obstacleObserver, antiDecorationObserver, deathObserver)
        {
            _missionMessenger = missionMessenger;
            // The element is fixed here from the building's attributes. SetElement refuses to
            // change it later.
            Element = AttributeBlock.GetAttributeValue<Element>(AttributeEnum.Element);
            // Registers the vault's location with the reserve location service as soon as the
            // vault is created.
            reserveLocationService.ReserveLocation(location);
            // The quest uses the vault model's reward code and area-effect perks. It is only
            // started later, when OpenVault runs.
            _questBlock = new QuestBlock(this, questCode, BuildingModel.RewardCode,
                BuildingModel.AreaEffectPerkCodes, null, playerDeckService, missionDataManager, missionMessenger,
                campaignService, gameDataManager, perkService, UnlockDescriptionTranslation, questObserver);
        }

        public override void Unfog()
        {
            base.Unfog();
            OnUnfogged?.Invoke(this, EventArgs.Empty);
        }

        public void OpenVault()
        {
            // Guarded by IsActive, so a second call starts no new quest and sends no repeated
            // events.
            if (!IsActive)
            {
                IsActive = true;
                _questBlock.StartNewQuest();
                // A Neutral element means the vault provides none, so no provider event is sent
                // for it.
                if (Element.Code != ElementCode.Neutral)
                {
                    _missionMessenger.Invoke(new ElementProviderAddedEventArgs(this, Element));
                }

                // Sent last, after the quest has started and any element provider event has gone
                // out.
                _missionMessenger.VaultOpened(this);
            }
        }

        public event EventHandler OnUnfogged;

        public event Action OnElementChanged;

        public void SetElement(Element element)
        {
            // The element is fixed at construction, so any request to change it throws
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
