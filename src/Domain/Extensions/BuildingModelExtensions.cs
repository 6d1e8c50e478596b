/*
 * Returns a building model's code as a string, whichever of the two generic model forms it
 * implements.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Environments;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Extensions
{
    public static class BuildingModelExtensions
    {
        public static string GetBuildingCodeString(this IBuildingModel buildingModel)
        {

            // String-coded models return their code directly and ElementCode models use ToString;
            // a model implementing neither yields null.
            var buildingCode = buildingModel is IBuildingModel<string> stringBuildingModel
                ? stringBuildingModel.Code
                : (buildingModel as IBuildingModel<ElementCode>)?.Code.ToString();

            return buildingCode;
        }
    }    
}
