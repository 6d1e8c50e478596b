/*
 * Maps a regular boss unit to the state factory for its unit type, and gives the new factory the
 * shared RegularBossStateContext. Only the three listed boss types are handled.
 */
using System;

using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers
{
    public static class RegularBossHelper
    {
        public static IRegularBossStateFactory GetStateFactoryForRegularBoss(IRegularBossUnit entity, RegularBossStateContext context)
        {
            switch (entity.Data.UnitType)
            {
                case UnitType.BossWizdomiac:
                    return new BossWizdomiacStateFactory(context);
                case UnitType.BossBrutalkh:
                    return new BossBrutalkhStateFactory(context);
                case UnitType.BossTrixturgh:
                    return new BossTrixturghStateFactory(context);
                default:
                    // Any other unit type throws, so a new regular boss needs its own case here.
                    throw new TypeAccessException($"Not found factory for current entity unit type {entity.Data.UnitType}!");
            }
        }
    }
}
