/*
 * Camp data for boreal camps that holds only a boreal unit data and sets every capability flag to
 * false. Code, Prefab, DraftImage and Attributes throw NotSupportedException when read, so code
 * handling this camp type must not read them.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Data
{
    public class BorealCampData : ICampData
    {
        public string Code => throw new NotSupportedException();
        public CampType CampType => CampType.Boreal;
        public IUnitData UnitData { get; }
        public string Prefab => throw new NotSupportedException();
        public string DraftImage => throw new NotSupportedException();
        public bool CanChangeModel => false;
        public bool CanChangeDictate => false;
        public bool CanChangeCommander => false;
        public bool CanMove => false;
        public List<EntityAttributeModel> Attributes => throw new NotSupportedException();

        public BorealCampData(IBorealUnitData unitData)
        {
            UnitData = unitData;
        }
    }
}
