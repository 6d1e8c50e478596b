/*
 * Pairs an integer gold amount with a map point under the RequestDelayedGold code. Both amount and
 * location are stored as given, with the sign unchecked.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments {
    public class RequestDelayedGoldEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.RequestDelayedGold;

        public int GoldAmount { get; }
        public Point Location { get; }

        public RequestDelayedGoldEventArgs(int goldAmount, Point location) {
            GoldAmount = goldAmount;
            Location = location;
        }
    }
}
