/*
 * Save models that track a set of revealed codes and, in the derived contract, a set of unsealed
 * codes. Being HashSets, both ignore duplicate codes.
 */
using System.Collections.Generic;

namespace Orx.Core.SaveData.Models {
    public interface IRevealProgressSaveModel : ISaveModel {
        HashSet<string> RevealedCodes { get; }
    }
    
    public interface IUnsealProgressSaveModel : IRevealProgressSaveModel, ISaveModel {
        HashSet<string> UnsealedCodes { get; }
    }
}
