/*
 * Lists node kinds in an act, from missions and shops to rewards, upgrades, enchants and
 * unlockable shops.
 */
namespace Orx.Core.Domain.Enums
{
    public enum ActNodeType
    {
        Mission,
        Shop,
        Reward,
        Upgrade,
        Enchant,
        UnlockableShop
    }
}
