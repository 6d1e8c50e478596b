/*
 * Reports the final boss as fighting only while the current state's code is Aggression, and never
 * as chasing. The cast expects each state the factory supplies to implement IState of
 * BossFinalStateCode.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BossFinal;

namespace Orx.Core.Domain.Blocks
{
    public class FinalBossStateBlock : BaseBossStateBlock<BossFinalStateCode>
    {
        public override bool IsInFightingState
        {
            get
            {
                var state = (IState<BossFinalStateCode>)this.CurrentState;
                return state.Code == BossFinalStateCode.Aggression;
            }
        }

        public override bool IsInChasingState => false;

        public FinalBossStateBlock(IOrxBossUnit entity, IBaseBossStateFactory<BossFinalStateCode> factory) : base(entity, factory)
        {
        }
    }
}
