/*
 * Event payload wrapping a single Vault, fixed at construction.
 */
namespace Orx.Core.Domain.InGameEventParameters
{
    public class VaultInGameEventParameters: IInGameEventParameters
    {
        public Vault Vault { get; }

        public VaultInGameEventParameters(Vault vault)
        {
            this.Vault = vault;
        }
    }
}
