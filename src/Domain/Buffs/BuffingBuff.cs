/*
 * Grants another buff for as long as this one lives. The constructor looks up the buff whose code
 * is in this buff's settings and hands it to the buff service as a perk buff. Dispose removes that
 * buff's whole group again. The buff has no timer of its own: it raises OnEnded only at dawn or
 * dusk, when the model's flags ask for it, and it cannot be combined.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class BuffingBuff : IBuff
    {
        /// <summary>
        /// Settings key whose value is the code of the buff to grant; the constructor needs it to
        /// be present.
        /// </summary>
        public const string BuffToUseCode = "BuffToUseCode";

        private readonly IBuffService _buffService;
        private readonly BuffModel _buffModel;
        /// <summary>
        /// Group of the granted buff, kept so that Dispose removes exactly that group.
        /// </summary>
        private readonly string _buffToUseGroupCode;

        public string BuffGroupCode => _buffModel.BuffGroupCode;
        public int? SinglePriority => _buffModel.SinglePriority;
        public event EventHandler<EventArgs> OnEnded;

        public string StatusItemCode => _buffModel.StatusItemCode;
        public string EffectPrefabName => _buffModel.BuffGroupModel.EffectPrefabName;

        public BuffingBuff(BuffingBuffData buffingBuffData, IGameDataManager gameDataManager, IBuffService buffService)
        {
            _buffModel = buffingBuffData.Model;
            _buffService = buffService;

            var buffCodeToUse = _buffModel.Settings[BuffToUseCode];
            var buffModelToUse = gameDataManager.Buffs.GetItem(buffCodeToUse);

            _buffToUseGroupCode = buffModelToUse.BuffGroupCode;

            _buffService.Add(new PerkBuffData(buffModelToUse));
        }

        public void OnDawnStarted()
        {
            if (_buffModel.DeactivateOnDawn)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnDuskStarted()
        {
            if (_buffModel.DeactivateOnDusk)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnTick(float deltaTime)
        {

        }

        public void Combine(IBuffData buff)
        {
            throw new NotSupportedException();
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            _buffService.RemoveGroup(_buffToUseGroupCode);
        }
    }
}
