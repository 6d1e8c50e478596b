/*
 * Keeps a list of consumers and fans out batches of mission events to typed handlers. Register and
 * Remove maintain the list, and Unity MonoBehaviour consumers are deduplicated by instance ID.
 * Invoke walks a message pack and routes each tile, castle, castle part and circle platform
 * message to the matching typed Invoke overload inherited from the base messenger.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers.CampaignConsumers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
	public abstract class BaseBackMessenger<TConsumer> : BaseMessenger<MissionEvent> where TConsumer : IConsumer
	{
		protected List<TConsumer> Consumers { get; }
		/// <summary>
		/// Holds the instance IDs of registered MonoBehaviour consumers, so registering the same
		/// component twice adds it to Consumers once. Other consumer types are not deduplicated and
		/// can appear in the list more than once.
		/// </summary>
		private readonly HashSet<int> _monoObjects = new HashSet<int>();

		protected BaseBackMessenger()
		{
			Consumers = new List<TConsumer>();
		}

		public void Register(TConsumer consumer)
		{
			if (consumer is UnityEngine.MonoBehaviour mono)
			{
				if (_monoObjects.Add(mono.GetInstanceID()))
					Consumers.Add(consumer);
			}
			else
			{
				Consumers.Add(consumer);
			}
		}

		public void Remove(TConsumer consumer)
		{
			if (consumer is UnityEngine.MonoBehaviour mono)
				_monoObjects.Remove(mono.GetInstanceID());
			Consumers.Remove(consumer);
		}

		public void Invoke(List<IMissionEventArgs> messagePack)
		{
			for (int i = 0, length = messagePack.Count; i < length; i++)
			{
				var message = messagePack[i];

				switch (message.EventCode)
				{
					case MissionEvent.TileAdded:
						// The cast relies on EventCode: a message whose runtime type doesn't match
						// its code throws InvalidCastException, and codes without a case are
						// skipped.
						var tileArgs = (TileAddedEventArgs) message;
						Invoke(tileArgs);
						break;
					case MissionEvent.CastleAdded:
						var castleArgs = (CastleAddedEventArgs) message;
						Invoke(castleArgs);
						break;
					case MissionEvent.CastlePartAdded:
						var castlePartArgs = (CastlePartAddedEventArgs) message;
						Invoke(castlePartArgs);
						break;
					case MissionEvent.CirclePlatformAdded:
						var circlePlatformArgs = (CirclePlatformAddedEventArgs) message;
						Invoke(circlePlatformArgs);
						break;
				}
			}
		}

		protected override int GetIndex(MissionEvent eventEnum)
		{
			return (int) eventEnum;
		}
	}
}
