/*
 * Builds the runtime buff object for an entity from its buff data, choosing the concrete buff
 * class by the data's BuffType. Each buff receives only the services it needs from the set passed
 * in once through the constructor, and that set is shared by every buff this factory creates. Two
 * buff kinds also require the target entity to implement a specific capability interface, and the
 * factory throws instead of creating them when it does not.
 */
using System;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Factories
{
    public class BuffFactory : IBuffFactory
    {
        /// <summary>
        /// These services are kept only to be passed into buff constructors; the factory itself
        /// calls none of them.
        /// </summary>
        private readonly IPerkService _perkService;
        private readonly BuffService _buffService;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly INeuroObserver _neuroObserver;
        private readonly DamageService _damageService;

        public BuffFactory(
            IGameDataManager gameDataManager,
            MissionMessenger missionMessenger,
            IPerkService perkService,
            BuffService buffService,
            IMissionDataManager missionDataManager,
            INeuroObserver neuroObserver,
            DamageService damageService)
        {
            _perkService = perkService;
            _buffService = buffService;
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _neuroObserver = neuroObserver;
            _damageService = damageService;
        }

        /// <summary>
        /// Each case casts buffData to its matching data class, so BuffType must agree with the
        /// runtime type of buffData or the cast throws InvalidCastException. Any BuffType without a
        /// case throws NotSupportedException, so a new buff kind needs its own case here.
        /// </summary>
        public IBuff Create(
            IEntityToBuff entity,
            IBuffData buffData)
        {
            IBuff buff;
            switch (buffData.BuffType)
            {
                // PerkBuff, MotivationBuff and FragilityBuff take the entity as given. Poison and
                // ShadowAmulet take it through a narrower interface, and every other buff is built
                // from its data and services alone.
                case BuffType.PerkBuff:
                    buff = new PerkBuff(entity, (PerkBuffData)buffData, _perkService);
                    break;
                case BuffType.PoisonBuff:
                    // PoisonBuff receives the entity as IDamageable, not as IEntityToBuff, so an
                    // entity without that interface is rejected here and its type name is put in
                    // the message.
                    if (!(entity is IDamageable damageable))
                    {
                        throw new NotSupportedException("Can't apply poison to entity of type " + entity.GetType().Name + "! Make it IDamageable");
                    }

                    buff = new PoisonBuff((PoisonBuffData)buffData, damageable);
                    break;
                case BuffType.BuffingBuff:
                    buff = new BuffingBuff((BuffingBuffData)buffData, _gameDataManager, _buffService);
                    break;
                case BuffType.CommanderBuff:
                    buff = new CommanderBuff((CommanderBuffData)buffData, _missionMessenger, _perkService);
                    break;
                case BuffType.NeuroCommanderBuff:
                    buff = new NeuroCommanderBuff((NeuroCommanderBuffData)buffData, _perkService, _neuroObserver);
                    break;
                case BuffType.RecruiterCommanderBuff:
                    buff = new RecruiterCommanderBuff((RecruiterCommanderBuffData)buffData, _missionMessenger, _missionDataManager, _gameDataManager);
                    break;
                case BuffType.ShadowAmulet:
                    // Same guard as poison: ShadowAmuletBuff is handed the entity as
                    // IInvisibleEntity, so any other entity type throws before the buff is built.
                    if (!(entity is IInvisibleEntity invisibleEntity))
                        throw new NotSupportedException("Can't apply ShadowAmulet to entity of type " + entity.GetType().Name + "! Make it IInvisibleEntity");

                    buff = new ShadowAmuletBuff((ShadowAmuletBuffData)buffData, invisibleEntity, _gameDataManager);
                    break;
                case BuffType.BastionRevenge:
                    // The two Bastion data classes are named through the Buffs.Data namespace,
                    // unlike the other data types.
                    buff = new BastionRevengeBuff((Buffs.Data.BastionRevengeBuffData)buffData, _damageService, _missionMessenger);
                    break;
                case BuffType.BastionBrander:
                    buff = new BastionBranderBuff((Buffs.Data.BastionBranderBuffData)buffData, _damageService);
                    break;
                case BuffType.Insurance:
                    buff = new InsuranceBuff((InsuranceBuffData)buffData, _missionMessenger);
                    break;
                case BuffType.Motivation:
                    buff = new MotivationBuff((MotivationBuffData)buffData, entity);
                    break;
                case BuffType.Fragility:
                    buff = new FragilityBuff((FragilityBuffData)buffData, entity, _gameDataManager);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return buff;
        }
    }
}
