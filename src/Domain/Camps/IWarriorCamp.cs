/*
 * Declares a warrior camp that combines movement, runes, perks, attributes, buffs, element, fog
 * clearing and spell targeting with its squad and unit list. It adds warriors, raises events when
 * its model or dictate changes, and can be united with others.
 */
using Orx.Core.Common;
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Camps
{
    public interface IWarriorCamp : IMovableCamp, IEntityWithRunes, IEntityWithPerks, IEntityWithAttributes,
        IDomainEntity, IEntityWithElement, IEntityToCombine, IDynamicAntiFog, IAntiFog, IMotivationRecipient,
        IEntityWithBuffs, IRestorable, ICamp, ISpellTarget, IElementProvider
    {
        ISquad Squad { get; }
        List<ICampUnit> Units { get; }

        string CampCode { get; }
        string Prefab { get; }
        string DictateFlagpolePrefab { get; }
        bool CanChangeWeapon { get; }
        bool CanChangeDictate { get; }
        bool CanChangeCommander { get; }
        bool IsFull { get; }

        string TitleTranslation { get; }

        event EventHandler OnModelChanged;
        event Action OnDictateChanged;

        /// <summary>
        /// AddWarriors takes a count, while AddWarrior adds a single warrior at an optional cell,
        /// which may be null.
        /// </summary>
        void AddWarriors(int cardDataSpawnObjectCount);
        void AddWarrior(Cell? spawnCell);

        void RequestDestroy();

        /// <summary>
        /// Union takes a range and a combine ratio. The explicit public modifier changes nothing,
        /// because interface members are public by default.
        /// </summary>
        public void Union(int range, float combineRatio);
    }
}
