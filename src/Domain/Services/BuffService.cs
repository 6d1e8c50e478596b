/*
 * Holds the mission's active buffs and announces each change on the mission messenger. At
 * construction it adds a perk buff for every perk-buff code already in the mission's artifact
 * settings. It then listens for artifacts added later and adds buffs for their codes. Add and
 * RemoveGroup raise an event for each buff they add or remove.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class BuffService : BaseEntity, IBuffService, IMissionEventConsumer<ArtifactAddedToMissionEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly List<IBuffData> _missionBuffs = new List<IBuffData>();

        public List<IBuffData> MissionBuffs => _missionBuffs;

        public BuffService(MissionDataManager missionDataManager, MissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;

            // Startup buffs go through Add, so each raises MissionBuffAddedEventArgs just like
            // buffs added later.
            foreach (string missionArtifactPerkBuffCode in missionDataManager.MissionArtifactSettings.MissionArtifactPerkBuffCodes)
            {
                Add(new PerkBuffData(missionArtifactPerkBuffCode, gameDataManager));
            }

            missionMessenger.Register<ArtifactAddedToMissionEventArgs>(MissionEvent.ArtifactAddedToMission, this);
        }

        public void Add(IBuffData buffData)
        {
            _missionBuffs.Add(buffData);
            _missionMessenger.Invoke(new MissionBuffAddedEventArgs(buffData));
        }

        public void RemoveGroup(string buffGroupCode)
        {
            // Iterates a copy so that removing from _missionBuffs inside the loop does not break
            // the enumeration.
            foreach (IBuffData missionBuff in _missionBuffs.ToArray())
            {
                if (missionBuff.BuffGroupCode == buffGroupCode)
                {
                    _missionBuffs.Remove(missionBuff);
                    _missionMessenger.Invoke(new MissionBuffRemovedEventArgs(missionBuff));
                }
            }
            // The group-removed event is raised even when no buff had this group code.
            _missionMessenger.Invoke(new MissionBuffGroupRemovedEventArgs(buffGroupCode));
        }

        public void Consume(ArtifactAddedToMissionEventArgs eventArgs)
        {
            // An artifact with no buff codes adds nothing.
            if (eventArgs.BuffCodes is null)
            {
                return;
            }
            foreach (string buffCode in eventArgs.BuffCodes)
            {
                Add(new PerkBuffData(buffCode, _gameDataManager));

            }

        }
    }
}
