/*
 * A platform that turns installed relics into a circle of perks on a unit. CreateCircle must run
 * first, since it supplies the model, the perk template and the relic slots. Slots report installs
 * and activations back here. Once every slot has a relic installed and all of them are active, a
 * circle perk is built from the template, scaled by the relic multipliers, and the whole
 * _allCirclePerks list is added to the unit. Any deactivation removes that list from the unit and
 * drops the circle perk, so it is rebuilt on the next activation.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;
using Point = Orx.Core.Common.Point;

namespace Orx.Core.Domain
{
	public class CirclePlatform : BaseEntity, IDomainEntity, ISpellTarget
	{
		private readonly List<Perk> _allCirclePerks = new List<Perk>();
		private readonly IRelicSlotObserver _relicSlotObserver;
		private readonly IBorealUnit _borealUnit;
		private readonly Vector2 _position;

		private ICircleModel _circleModel;
		private RelicSlot[] _relicSlots;
		private PerkTemplateModel _perkTemplateModel;
		private bool _circleCreated;
		private int _installedRelicsCount;
		private int _activeRelicsCount;
		private bool _allRelicsInstalled;
		private bool _isActive;
		private Perk _circlePerk;
		/// <summary>
		/// 1 leaves the relic-derived multiplier unchanged.
		/// </summary>
		private float _additionalRelicBonusMultiplier = 1;

		public EntityType EntityType => EntityType.CirclePlatform;

		public Point Location { get; }

		public string CircleInactiveImage => _circleModel?.CircleInactiveImage;
		public string CircleActiveImage => _circleModel?.CircleActiveImage;
		public string TitleTranslation => _circleModel?.TitleTranslation;

		public RelicSlot[] RelicSlots => _relicSlots;
		public bool CircleCreated => _circleCreated;
		public int InstalledRelicsCount => _installedRelicsCount;
		public int ActiveRelicsCount => _activeRelicsCount;
		public bool AllRelicsInstalled => _allRelicsInstalled;

		public Perk CirclePerk => _circlePerk;
		public IPerkData PerkTemplateModel => _perkTemplateModel;

		public event Action OnCircleCreated;

		public bool IsActive
		{
			get => _isActive;
			private set
			{
				if (_isActive != value)
				{
					_isActive = value;
					OnCircleActiveStatusChanged?.Invoke();
				}
			}
		}
		public event Action OnCircleActiveStatusChanged;

		public event Action<Guid> OnRelicInstalledInSlot;
		
		public CirclePlatform(Point location, IBorealUnit borealUnit, IRelicSlotObserver relicSlotObserver)
		{
			_relicSlotObserver = relicSlotObserver;
			_borealUnit = borealUnit;
			Location = location;

			_position = location.ToV2();
		}

		public void CreateCircle(ICircleModel circleModel, PerkTemplateModel circlePerkTemplateModel)
		{
			_circleModel = circleModel;
			_perkTemplateModel = circlePerkTemplateModel;
			_relicSlots = CreateRelicSlots(circleModel);

			_circleCreated = true;
			OnCircleCreated?.Invoke();
		}
		
		public void RelicInstalledInSlot(Guid relicSlotId)
		{
			_installedRelicsCount++;

			// Needs _relicSlots from CreateCircle. Once all relics are installed, the flag is
			// never reset.
			if (_installedRelicsCount == _relicSlots.Length)
				_allRelicsInstalled = true;

			OnRelicInstalledInSlot?.Invoke(relicSlotId);
		}
		
		/// <summary>
		/// The perks of the other active relics are kept after deactivation, so reactivation
		/// re-adds them together with this relic's perk and a new circle perk.
		/// </summary>
		public void RelicSlotActivated(Perk relicPerk)
		{
			// A null perk still counts toward the activation threshold.
			if(relicPerk != null)
				_allCirclePerks.Add(relicPerk);
			_activeRelicsCount++;
			TryActivateCircle();
		}
		
		/// <summary>
		/// Drops the count and removes every perk from the unit. The relic's perk and the old
		/// _circlePerk leave _allCirclePerks, so the next activation adds each of them once.
		/// </summary>
		public void RelicSlotDeactivated(Perk relicPerk)
		{
			// The count drops even if the circle was not active.
			_activeRelicsCount--;

			if (_isActive)
				DeactivateCircle();
			_allCirclePerks.Remove(relicPerk);
		}

		public bool CanCastSpell(ICardData cardData)
		{
			// Spells can target the platform only before its circle exists.
			return !_circleCreated;
		}

		public void UpdateAdditionalRelicMultiplier(float multiplier)
		{
			_additionalRelicBonusMultiplier = multiplier;
			if (_isActive)
			{
				// The old circle perk is kept so the unit can swap it in place for one built with
				// the new multiplier.
				var currentPerk = _circlePerk;
				_allCirclePerks.Remove(_circlePerk);
				_circlePerk = CreateCirclePerk();
				_allCirclePerks.Add(_circlePerk);
				_borealUnit.ReplacePerk(currentPerk, _circlePerk);
			}
		}

		public float GetCirclePerkMultiplier()
		{
			var multiplier = 1f;

			// Each relic adds only its excess over 1. For example, three relics at 1.2, 1.0 and
			// 1.5 give 1 + 3.7 - 3 = 1.7, which is then scaled by _additionalRelicBonusMultiplier.
			// Every slot must already hold a relic.
			foreach (var relicSlot in _relicSlots)
				multiplier += relicSlot.Relic.CirclePerkMultiplier;

			multiplier -= _relicSlots.Length;
			return multiplier * _additionalRelicBonusMultiplier;
		}

		private RelicSlot[] CreateRelicSlots(ICircleModel circleModel)
		{
			// The slot count comes from the model, and each slot is told its index and the total
			// count.
			var relicSlots = new RelicSlot[circleModel.RelicSlots];

			for (var i = 0; i < relicSlots.Length; i++)
				relicSlots[i] = new RelicSlot(this, _relicSlotObserver, _position, i, relicSlots.Length);

			return relicSlots;
		}

		private void TryActivateCircle()
		{
			// Every slot must have an installed relic and every installed relic must be active.
			if (_allRelicsInstalled && _activeRelicsCount == _installedRelicsCount)
			{
				_circlePerk = CreateCirclePerk();
				_allCirclePerks.Add(_circlePerk);
				_borealUnit.AddPerks(_allCirclePerks);
				IsActive = true;
			}
		}

		private Perk CreateCirclePerk()
		{
			return PerkHelper.GetAttributeMultipliedPerk(_perkTemplateModel, GetCirclePerkMultiplier());
		}

		private void DeactivateCircle()
		{
			// The unit loses the perks while the circle perk is still in the list, so the circle
			// perk is removed from the unit too.
			_borealUnit.RemovePerks(_allCirclePerks);
			_allCirclePerks.Remove(_circlePerk);
			IsActive = false;
		}
	}
}
