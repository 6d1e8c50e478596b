namespace Orx.Core.Domain.InGameEventParameters
{
    /// <summary>
    /// The details an in-game event carries to its view.
    /// </summary>
    public interface IInGameEventParameters
    {
    }
}
