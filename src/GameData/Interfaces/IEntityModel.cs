namespace Orx.Core.GameData.Interfaces {
    /// <summary>
    /// T is covariant, so a model keyed by string can be used where a model keyed by object is
    /// expected.
    /// </summary>
    public interface IEntityModel<out T> {
        T Code { get; }
        void Validate(IGameDataManager gameDataManager);
    }

    /// <summary>
    /// A game data model keyed by a string code.
    /// </summary>
    public interface IEntityModel : IEntityModel<string> {
    }
}
