/*
 * Deals damage over time at a fixed point: the constructor derives the hit interval and per-hit
 * damage, subscribes to mission ticks and registers as an active damage effect. Each tick counts
 * down scaled game time and hits the aim position until no hits remain, then reports the end
 * through the mediator and disposes itself.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.DamageEffect
{
	public class Puddle : BaseEntity, IMissionEventConsumer<TickEventArgs>, IDamageEffect
	{
		readonly DamageService _damageService;
		readonly MissionMessenger _missionMessenger;
		readonly PuddleDamageInfo _damageInfo;
		readonly DamageEffectModel _model;

		readonly float _tickTime;
		float _damageTickTimer;
		float _damagePerTick;
		float _tickCountLeft;

		IDamageEffectEventMediator _damageEffectEventMediator;

		public IDamageEffectInfo DamageInfo => _damageInfo;
		public DamageEffectType Type => _model.Type;

		public Puddle(Vector2 aimPosition, DamageService damageService, MissionMessenger missionMessenger, IGameDataManager gameDataManager, IDamageInfo damageInfo,
			DamageEffectModel model)
		{
			_damageService = damageService;
			_missionMessenger = missionMessenger;
			_model = model;
			_tickCountLeft = damageInfo.TickCount;
			// Interval in seconds is 60 / AttackRpm scaled by the settings ratio, e.g. 60 rpm with
			// a ratio of 2 gives a hit every 2 seconds; the first hit also waits one full
			// interval.
			_tickTime = (60f / damageInfo.AttackRpm) * gameDataManager.Settings.AttackRpmToPoisonRpmRatio;
			_damageTickTimer = _tickTime;
			// Rounded up so the hits together never deal less than Damage: 10 damage over 3 ticks
			// gives 4 per hit.
			var damagePerTick = (int)Math.Ceiling((double)damageInfo.Damage/damageInfo.TickCount);
			_damageInfo = new PuddleDamageInfo(damagePerTick, gameDataManager, damageInfo, aimPosition);
			_missionMessenger.Register(MissionEvent.Tick, this);
			_missionMessenger.ActivateDamageEffect(this);
		}

		public void Consume(TickEventArgs eventArgs)
		{
			var deltaTimeScaled = eventArgs.DeltaTime * eventArgs.GameSpeed;
			if (_tickCountLeft < 1)
			{
				_damageEffectEventMediator.EffectEnded();
				Dispose();
				return;
			}
			_damageTickTimer -= deltaTimeScaled;
			if (_damageTickTimer >= 0)
			{
				return;
			}
			_damageService.Hit(_damageInfo.AimPosition, _damageInfo);
			_damageTickTimer = _tickTime;
			_tickCountLeft--;
		}

		public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
		{
			base.SetEventsMediator(mediator);
			_damageEffectEventMediator = (IDamageEffectEventMediator)mediator;
		}
	}
}
