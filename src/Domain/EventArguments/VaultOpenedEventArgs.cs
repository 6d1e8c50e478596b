/*
 * Carries a Vault under the VaultOpened code, assigned once and read-only afterward.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class VaultOpenedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.VaultOpened;
        public Vault Vault { get; }

        public VaultOpenedEventArgs(Vault vault)
        {
            Vault = vault;
        }
    }
}
