/*
 * Declares delegates for boss, buff, play-availability and enchant events. Only the teleporting
 * handler (a Vector2 position) and the buff handler (the IBuff) carry arguments.
 */
using Orx.Core.Domain.Buffs;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public delegate void BossHidedEventHandler();

    public delegate void BossTeleportingEventHandler(Vector2 position);

    public delegate void BuffEventHandler(IBuff buff);

    public delegate void CanPlayChangedEventHandler();

    public delegate void EnchantAddedEventHandler();
}
