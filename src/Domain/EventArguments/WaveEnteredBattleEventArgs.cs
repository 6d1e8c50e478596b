/*
 * Carries one Wave under the WaveEnteredBattle code, set in the constructor and read-only
 * afterward.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class WaveEnteredBattleEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.WaveEnteredBattle;
        public Wave Wave { get; }

        public WaveEnteredBattleEventArgs(Wave wave)
        {
            Wave = wave;
        }
    }
}
