/*
 * Holds a camp's data: its type, prefab, draft image, flags for which edits are allowed, its
 * attributes, and the code of the unit it uses. The unit's data is looked up from that code later.
 * Either Precalculate scans the game data's warriors, or SetUnitData asks a warrior factory. Until
 * one of them runs, UnitData stays null.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Factories;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CampModel : IEntityModel, IEntityWithAttributesModel, IModelWithPrecalculate, ICampData
    {
        public string Code { get; set; }

        public CampType CampType { get; set; }

        public string UnitCode { get; set; }

        public IUnitData UnitData { get; private set; }

        public string Prefab { get; set; }

        public string DraftImage { get; set; }

        public bool CanChangeModel { get; set; }

        public bool CanChangeDictate { get; set; }

        public bool CanChangeCommander { get; set; }

        public bool CanMove { get; set; }

        public List<EntityAttributeModel> Attributes { get; set; }

        public void Precalculate(GameDataModel gameDataModel)
        {
            if (Attributes != null)
            {
                foreach (EntityAttributeModel attribute in Attributes)
                {
                    attribute.Precalculate(gameDataModel);
                }
            }

            //get unit data
            foreach (BaseUnitModel unitModel in gameDataModel.Warriors)
            {
                // The scan has no early exit, so if several warriors share UnitCode, the last one
                // wins. With no match, UnitData keeps whatever value it had before.
                if (unitModel.Code == UnitCode)
                {
                    this.UnitData = unitModel;
                }
            }
        }
        
        public void SetUnitData(IGameDataFactory<BaseUnitModel, string> warriors)
        {
            UnitData = warriors.GetItem(UnitCode);
        }

        public void Validate(IGameDataManager gameDataManager)
        {

        }
    }
}
