namespace Orx.Core.Domain.Interfaces
{
    public interface IArrowDamageInfo : IDamageInfo
    {
    }
}
