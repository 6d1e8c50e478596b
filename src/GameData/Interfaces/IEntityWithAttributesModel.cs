/*
 * Marks models that carry a settable list of entity attribute models.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IEntityWithAttributesModel {
        List<EntityAttributeModel> Attributes { get; set; }
    }
}
