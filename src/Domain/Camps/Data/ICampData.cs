/*
 * Declares read-only camp data: code and type, whether model, dictate, commander and position may
 * change, the unit data, prefab, draft image and attribute list.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Data
{
    public interface ICampData
    {
        string Code { get; }
        bool CanChangeModel { get; }
        bool CanChangeDictate { get; }
        bool CanChangeCommander { get; }
        bool CanMove { get; }

        CampType CampType { get; }
        
        IUnitData UnitData { get; }
        string Prefab { get; }

        string DraftImage { get; }

        List<EntityAttributeModel> Attributes { get; }
    }
}
