/*
 * Mission consumer handed the gold generator, which carries its location, whose state changed.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionGoldGeneratorChangedConsumer : IMissionConsumer
    {
        void OnGoldGeneratorChanged(IGoldGeneratorWithLocation goldGenerator);
    }
}
