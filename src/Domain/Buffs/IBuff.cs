/*
 * Declares a disposable buff. It is ticked with elapsed time, told when dawn and dusk start, can
 * merge further buff data into itself, and raises OnEnded when it stops.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Buffs
{
    public interface IBuff: IDisposable
    {
        string BuffGroupCode { get; }

        int? SinglePriority { get; }

        string StatusItemCode { get; }
        string EffectPrefabName { get; }

        void OnDawnStarted();

        void OnDuskStarted();

        void OnTick(float deltaTime);

        void Combine(IBuffData buff);

        /// <summary>
        /// Takes all area buff data as one list, whereas Combine takes a single buff data.
        /// </summary>
        void CombineAreaBuffs(List<IBuffData> allAreaBuffs);

        event EventHandler<EventArgs> OnEnded;
    }
}
