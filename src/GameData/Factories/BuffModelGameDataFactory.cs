/*
 * Builds the buff lookup through the base factory, then links each buff to the one group whose
 * code matches its BuffGroupCode.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Factories
{
    public class BuffModelGameDataFactory : BaseGameDataFactory<BuffModel, string>
    {
        public BuffModelGameDataFactory(IEnumerable<BuffModel> buffs, IList<BuffGroupModel> buffGroups, string sourceFile,
            GameDataModel gameDataModel): base(buffs, gameDataModel, sourceFile)
        {
            foreach (var item in Items)
            {
                var buffModel = item.Value;
                // Single throws if no group, or more than one group, has that code. This runs
                // after the base constructor, so the base precalculation and validation happen
                // before the group is set.
                buffModel.SetBuffGroup(buffGroups.Single(x => x.Code == buffModel.BuffGroupCode));
            }
        }
    }
}
