/*
 * Signals the Lose code and carries an OrxBossModel for the mission. The model reference is fixed
 * once assigned.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EventArguments
{
    public class LoseEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.Lose;
        public OrxBossModel MissionBossModel { get; }

        public LoseEventArgs(OrxBossModel missionBossModel)
        {
            MissionBossModel = missionBossModel;
        }
    }
}
