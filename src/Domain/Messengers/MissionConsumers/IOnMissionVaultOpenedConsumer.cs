/*
 * Mission consumer handed the vault that was opened.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionVaultOpenedConsumer : IMissionConsumer
    {
        void OnMissionVaultOpened(Vault vault);
    }
}
