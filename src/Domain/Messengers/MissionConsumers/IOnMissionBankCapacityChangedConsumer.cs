/*
 * Mission consumer notified of a bank capacity change; no value is passed.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionBankCapacityChangedConsumer : IMissionConsumer
    {
        void OnBankCapacityChanged();
    }
}
