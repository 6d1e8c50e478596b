/*
 * Punishes inactivity with a countdown in game-scaled seconds that restarts whenever a card is
 * played. If the countdown runs out, every current mission objective takes true damage worth a set
 * percentage of its Health, and the countdown restarts. Both settings are parsed from the plugin
 * model in the constructor, which also subscribes to card plays. Disposed unsubscribes from card
 * plays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldIllusionistInactivityPunishment : BaseEntity, IPluginWithUpdate
	{
		private readonly ITargetObserver _targetObserver;
		private readonly MissionMessenger _missionMessenger;
		private readonly int _inactivityPeriodSeconds;
		private readonly float _damagePercentage;

		/// <summary>
		/// Seconds left before the next punishment; a card play or a damage pulse sets it back to
		/// the full period.
		/// </summary>
		private float _timeTillDamage;

		public PluginType PluginType => PluginType.WorldIllusionistInactivityPunishment;

		public WorldIllusionistInactivityPunishment(PluginModel pluginModel, ITargetObserver targetObserver,
			MissionMessenger missionMessenger)
		{
			_targetObserver = targetObserver;
			_missionMessenger = missionMessenger;
			_inactivityPeriodSeconds = int.Parse(pluginModel.Settings["InactivityPeriodSeconds"]);
			_damagePercentage = float.Parse(pluginModel.Settings["DamagePercentage"],
				CultureInfo.InvariantCulture);

			missionMessenger.OnCardPlayed += OnCardPlayed;

			ResetTimeTillDamage();
		}

		public void OnUpdate(float gameSpeed, float deltaTime)
		{
			// Scaling by gameSpeed makes the period run in game time, so at speed 2 a 30-second
			// period passes in 15 real seconds.
			_timeTillDamage -= deltaTime * gameSpeed;

			if (_timeTillDamage < 0f)
			{
				// A pooled copy is iterated because damage that destroys an objective removes it
				// from the live objectives list.
				using (CollectionPool<List<IAttackTarget>, IAttackTarget>.Get(out List<IAttackTarget> objectives))
				{
					objectives.AddRange(_targetObserver.MissionObjectives);

					foreach (var attackTarget in objectives)
					{
						// Rounded up, so any positive Health and percentage deal at least 1; e.g.
						// Health 37 at 10 gives 3.7, dealt as 4.
						int trueDamageToDeal = (int)Math.Ceiling((attackTarget.Health/100f) * _damagePercentage);
						var trueDamageInfo = new TrueDamageInfo(trueDamageToDeal);
						attackTarget.Damage(trueDamageInfo);
					}
				}

				ResetTimeTillDamage();
			}
		}

		private void OnCardPlayed(object sender, CardPlayedEventArgs e)
		{
			ResetTimeTillDamage();
		}

        private void ResetTimeTillDamage()
        {
			_timeTillDamage = _inactivityPeriodSeconds;
        }

        protected override void Disposed()
        {
	        base.Disposed();
            _missionMessenger.OnCardPlayed -= OnCardPlayed;
        }
	}
}
