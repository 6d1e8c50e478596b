/*
 * Translates mission happenings into in-game event codes, raised back through the mission
 * messenger's InGameEventAppeared. Start registers the service as a vault-opened consumer and for
 * seven typed mission events, and it subscribes handlers to card-played, wave-spawned and
 * wave-defeated events. Nothing is forwarded before Start runs. Most handlers wrap their argument
 * in a parameter object, while win and lose send none. The only state kept is whether the Orx side
 * has played a card yet.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.InGameEventParameters;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public class MissionInGameEventService : BaseEntity, IOnMissionVaultOpenedConsumer, IMissionEventConsumer<QuestCompletedEventArgs>, IMissionEventConsumer<WaveEnteredBattleEventArgs>,
        IMissionEventConsumer<MissionBuffAddedEventArgs>, IMissionEventConsumer<MissionBuffRemovedEventArgs>, IMissionEventConsumer<WinEventArgs>, IMissionEventConsumer<LoseEventArgs>, IMissionEventConsumer<FatigueChangedEventArgs>
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Stays false until the first Orx card is played in this mission, which lets the card
        /// handler tell the first play apart from later ones.
        /// </summary>
        private bool _orxPlayedCard;

        public MissionInGameEventService(IGameDataManager gameDataManager, MissionMessenger missionMessenger)
        {
            _gameDataManager = gameDataManager;
            _missionMessenger = missionMessenger;
        }

        public void Start()
        {
            _missionMessenger.Register(this);
            _missionMessenger.Register<QuestCompletedEventArgs>(MissionEvent.QuestCompleted, this);
            _missionMessenger.Register<WaveEnteredBattleEventArgs>(MissionEvent.WaveEnteredBattle, this);
            _missionMessenger.Register<MissionBuffAddedEventArgs>(MissionEvent.MissionBuffAdded, this);
            _missionMessenger.Register<MissionBuffRemovedEventArgs>(MissionEvent.MissionBuffRemoved, this);
            _missionMessenger.Register<WinEventArgs>(MissionEvent.Win, this);
            _missionMessenger.Register<LoseEventArgs>(MissionEvent.Lose, this);
            _missionMessenger.Register<FatigueChangedEventArgs>(MissionEvent.FatigueChanged, this);
            
            // These three arrive as C# events rather than typed registrations, so calling Start
            // twice would attach each handler twice.
            _missionMessenger.OnOrxCardPlayed += MissionMessengerOnOrxCardPlayed;
            _missionMessenger.OnWaveSpawned += MissionMessengerOnWaveSpawned;
            _missionMessenger.OnWaveDefeated += MissionMessengerOnWaveDefeated;
        }

        /// <summary>
        /// Raises one AdviserPlayCards event per played card, each pairing the adviser with that
        /// card; an empty array raises nothing.
        /// </summary>
        public void AdviserPlayCards(CardModel adviser, CardModel[] playModels)
        {
            foreach (CardModel playModel in playModels)
            {
                RaiseEvent(InGameEventCode.AdviserPlayCards, new AdviserPlayCardInGameEventParameters(adviser, playModel));
            }
        }
       
        public void OnMissionVaultOpened(Vault vault)
        {
            RaiseEvent(InGameEventCode.VaultOpened, new VaultInGameEventParameters(vault));
        }

        public void Consume(QuestCompletedEventArgs e)
        {
            RaiseEvent(InGameEventCode.QuestCompleted, new QuestLineInGameEventParameters(e.QuestLine));
        }

        public void Consume(WaveEnteredBattleEventArgs eventArgs)
        {
            RaiseEvent(InGameEventCode.WaveEnteredBattle, new WaveInGameEventParameters(eventArgs.Wave));
        }

        public void Consume(MissionBuffAddedEventArgs eventArgs)
        {
            // The buff is looked up by code in game data, and buffs flagged as hidden raise no
            // event.
            BuffModel buffModel = _gameDataManager.Buffs.GetItem(eventArgs.BuffData.Code);
            if (buffModel.IsHidden)
            {
                return;
            }
            
            RaiseEvent(InGameEventCode.MissionBuffAdded, new BuffInGameEventParameters(buffModel));
        }

        public void Consume(MissionBuffRemovedEventArgs eventArgs)
        {
             BuffModel buffModel = _gameDataManager.Buffs.GetItem(eventArgs.BuffData.Code);
            if (buffModel.IsHidden)
            {
                return;
            }
            
            RaiseEvent(InGameEventCode.MissionBuffRemoved, new BuffInGameEventParameters(buffModel));
        }

        public void Consume(FatigueChangedEventArgs eventArgs)
        {
            // Sends the change rather than the new value: going from 3 to 5 gives 2, and going
            // from 5 to 3 gives -2.
            int fatigueDelta = eventArgs.NewValue - eventArgs.OldValue;
            RaiseEvent(InGameEventCode.FatigueChanged, new FatigueChangedInGameEventParameters(fatigueDelta));
        }
        
        public void Consume(LoseEventArgs eventArgs)
        {
            RaiseEvent(InGameEventCode.MissionDefeat);
        }

        public void Consume(WinEventArgs eventArgs)
        {
            RaiseEvent(InGameEventCode.MissionVictory);
        }

        /// <summary>
        /// Each Orx card play raises two events: first the first-time or not-first-time code, then
        /// OrxCardPlayed carrying the card data.
        /// </summary>
        private void MissionMessengerOnOrxCardPlayed(object sender, CardPlayedEventArgs eventArgs)
        {
            if (!_orxPlayedCard)
            {
                _orxPlayedCard = true;
                RaiseEvent(InGameEventCode.MissionFirstTimeOrxPlayCard);
            }
            else
            {
                RaiseEvent(InGameEventCode.MissionNotFirstTimeOrxPlayCard);
            }
            
            RaiseEvent(InGameEventCode.OrxCardPlayed, new OrxCardPlayedInGameEventParameters(eventArgs.MissionCard.CardData));
        }
        
        private void MissionMessengerOnWaveSpawned(object sender, WaveSpawnedEventArgs e)
        {
            RaiseEvent(InGameEventCode.WaveSpawned, new WaveInGameEventParameters(e.Wave));
        }

        private void MissionMessengerOnWaveDefeated(object sender, WaveDefeatedEventArgs e)
        {
            RaiseEvent(InGameEventCode.WaveDefeated, new WaveInGameEventParameters(e.Wave));
        }

        private void RaiseEvent(InGameEventCode inGameEventCode, IInGameEventParameters parameters = null)
        {
            _missionMessenger.InGameEventAppeared(inGameEventCode, parameters);
        }
    }
}
