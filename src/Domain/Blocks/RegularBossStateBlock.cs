/*
 * Binds the generic boss state block to RegularBossStateCode, passing the regular boss unit and
 * its state factory straight to the base class.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Units.BaseBoss;

    public class RegularBossStateBlock : BaseBossStateBlock<RegularBossStateCode>
    {
        public RegularBossStateBlock(IRegularBossUnit entity, IBaseBossStateFactory<RegularBossStateCode> factory)
            : base(entity, factory) { }
    }
}
