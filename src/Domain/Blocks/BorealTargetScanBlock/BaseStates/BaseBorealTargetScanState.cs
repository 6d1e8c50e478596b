/*
 * Chooses the full-scan strategy from the unit's type, once for each state object. Warrior, archer
 * and mage share the default strategy, druid and rogue each have their own, and any other type
 * throws NotImplementedException in the constructor. Scan() runs that strategy and returns its
 * target info.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.ScanStrategy;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseBorealTargetScanState
    {
        private readonly IBorealScanStrategy _fullScanStrategy;

        protected BaseBorealTargetScanState(IBorealTargetScanContext context)
        {
            switch (context.BorealUnit.Data.UnitType)
            {
                case UnitType.BorealWarrior:
                case UnitType.BorealArcher:
                case UnitType.BorealMage:
                    _fullScanStrategy = new DefaultBorealScanStrategy(context);
                    break;

                case UnitType.BorealDruid:
                    _fullScanStrategy = new DruidBorealScanStrategy(context);
                    break;

                case UnitType.BorealRogue:
                    _fullScanStrategy = new RogueBorealScanStrategy(context);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Callers in these states treat a null result as no target found.
        /// </summary>
        protected TargetInfo Scan()
        {
            return _fullScanStrategy.GetTargetOnFullScan();
        }
    }
}
