/*
 * Builds camp data that mixes a template camp with caller-chosen values. Visuals, change
 * permissions and attributes read through to the template camp model. The unit, movement ability
 * and camp type are given by the caller.
 */
namespace Orx.Core.Domain.Camps.Data
{
    using System;
    using System.Collections.Generic;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Interfaces;
    using Orx.Core.GameData.Models;

    public class IllusionaryCampData : ICampData
    {
        private readonly CampModel _campTemplateModel;

        /// <inheritdoc />
        public string Code { get; }

        /// <inheritdoc />
        public CampType CampType { get; }

        /// <inheritdoc />
        public IUnitData UnitData { get; }

        /// <inheritdoc />
        public string Prefab => _campTemplateModel.Prefab;

        /// <inheritdoc />
        public string DraftImage => _campTemplateModel.DraftImage;

        /// <inheritdoc />
        public bool CanMove { get; }

        /// <inheritdoc />
        public bool CanChangeModel => _campTemplateModel.CanChangeModel;

        /// <inheritdoc />
        public bool CanChangeDictate => _campTemplateModel.CanChangeDictate;

        /// <inheritdoc />
        public bool CanChangeCommander => _campTemplateModel.CanChangeCommander;

        /// <inheritdoc />
        public List<EntityAttributeModel> Attributes => _campTemplateModel.Attributes;

        public IllusionaryCampData(CampModel campTemplateModel, IUnitData unitModel, bool canMove, CampType campType)
        {
            _campTemplateModel = campTemplateModel;

            // Each instance gets its own newly generated code rather than the template's, so two
            // camps built from one template never share a code.
            Code = Guid.NewGuid().ToString();
            // Movement comes from the caller, while the other permissions come from the template.
            CanMove = canMove;
            CampType = campType;
            UnitData = unitModel;
        }
    }
}
