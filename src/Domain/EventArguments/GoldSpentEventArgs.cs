/*
 * Carries one integer amount of spent gold under the GoldSpent code. The amount is set once in the
 * constructor and never changed.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class GoldSpentEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.GoldSpent;
        
        public int GoldSpent { get; }

        public GoldSpentEventArgs(int goldSpent)
        {
            GoldSpent = goldSpent;
        }
    }
}
