/*
 * Minimal contract for a model with a readable and writable string code.
 */
namespace Orx.Core.GameData.Interfaces {
    public interface IModel {
        string Code { get; set; }
    }
}
