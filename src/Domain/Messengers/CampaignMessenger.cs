/*
 * Sends campaign-level notifications through two channels. Most methods filter the registered
 * consumers by marker interface with OfType and call each match. Artifact removal, in-game event
 * appearance, shop opening and crown count changes are raised instead as ordinary C# events with a
 * null sender, and they do nothing when nothing is subscribed.
 */
using System;
using System.Linq;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.InGameEventParameters;
using Orx.Core.Domain.Messengers.CampaignConsumers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
	public class CampaignMessenger : BaseBackMessenger<ICampaignConsumer>
	{
		public event EventHandler<InGameEventAppearedEventArgs> OnInGameEventAppeared;
		public event EventHandler OnShopOpened;
		public event EventHandler<ArtifactRemovedEventArgs> OnArtifactRemoved;
		public event EventHandler OnCrownsCountChanged;

		public void CampaignFinished()
		{
			// ToList takes a snapshot first, so a consumer that registers or removes consumers
			// inside its callback does not change the list being enumerated. The other consumer
			// loops work the same way.
			foreach (var consumer in Consumers.OfType<IOnCampaignFinishedConsumer>().ToList()) consumer.OnCampaignFinished();
		}

		public void CorruptionValueUpdated()
		{
			foreach (var consumer in Consumers.OfType<IOnCampaignCorruptionValueUpdatedConsumer>().ToList())
				consumer.OnCorruptionValueUpdated();
		}

		public void ArtifactAdded(string itemCode)
		{
			foreach (var consumer in Consumers.OfType<IOnCampaignArtifactAddedConsumer>().ToList())
				consumer.OnArtifactAdded(itemCode);
		}

		public void ArtifactRemoved(string itemCode)
		{
			// ArtifactAdded reaches the consumer list, but removal goes only to subscribers of
			// OnArtifactRemoved.
			OnArtifactRemoved?.Invoke(null, new ArtifactRemovedEventArgs(itemCode));
		}

		public void CardAdded()
		{
			foreach (var consumer in Consumers.OfType<IOnCampaignCardAddedConsumer>().ToList()) consumer.OnCardAdded();
		}

		public void CardRemoved()
		{
			foreach (var consumer in Consumers.OfType<IOnCampaignCardRemovedConsumer>().ToList()) consumer.OnCardRemoved();
		}

		public void MissionStarted()
		{
			foreach (var consumer in Consumers.OfType<IOnCampaignMissionStartedConsumer>().ToList())
				consumer.OnMissionStarted();
		}

		public void InGameEventAppeared(InGameEventCode inGameEventCode, IInGameEventParameters parameters)
		{
			OnInGameEventAppeared?.Invoke(null, new InGameEventAppearedEventArgs(inGameEventCode, parameters));
		}

		public void ShopOpened()
		{
			OnShopOpened?.Invoke(null, EventArgs.Empty);
		}

		public void CrownsCountChanged()
		{
			OnCrownsCountChanged?.Invoke(null, EventArgs.Empty);
		}
	}
}
