/*
 * A totem unit built on BaseUnit that is never invisible and does not support reveal: IsRevealed,
 * Reveal and CancelReveal all throw NotSupportedException. Its constructor passes false for both
 * base flags and null for the slot just after them. Buffs that damage applies are added directly
 * with AddBuff.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units.AgroTotem
{
	public class AgroTotemUnit : BaseUnit, IOrxUnit
	{
		public override bool IsInvisible => false;
		public override bool IsRevealed => throw new NotSupportedException();

		public AgroTotemUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks, 
			MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITargetObserver targetObserver,
			MissionStatisticService missionStatisticService, ItemService itemService,
			IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
			IBuffFactory buffFactory, IBuffService buffService, ITickObserver tickObserver, IDeathObserver deathObserver) : base(
			unitData, position, unitSquad, false, false,
			null, missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService,
			perkService, damageForwardService, chainHitService, buffService, buffFactory, tickObserver, deathObserver, clanPerks)
		{
		}
		
		/// <summary>
		/// True once the totem is disposing or dead.
		/// </summary>
		public bool CanStartDay() => IsDisposing || AliveState == AliveState.Dead;

		public override void Reveal()
		{
			throw new NotSupportedException();
		}

		public override void CancelReveal()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Buff data that arrives with damage is added as it stands, with no extra check.
		/// </summary>
		protected override void AddBuffOnDamage(IBuffData buffData)
		{
			AddBuff(buffData);
		}
	}
}
