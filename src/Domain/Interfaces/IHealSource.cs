namespace Orx.Core.Domain.Interfaces
{
    public interface IHealSource : IEntity
    {
    }
}
