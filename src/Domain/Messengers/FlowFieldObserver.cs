/*
 * Shares flow fields between callers per target by reference counting. TrySubscribe builds a field
 * through the supplied factory on a target's first subscription and hands the cached one to later
 * callers. Unsubscribe decrements the count and, when it reaches zero, drops the entry and
 * disposes the field. Each successful or failed TrySubscribe adds a count that one Unsubscribe for
 * the same target must balance.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Pathfinding.FlowFields;

namespace Orx.Core.Domain.Messengers
{
	public class FlowFieldObserver<TTarget, TFlowField> where TFlowField : IFlowField
	{
		private readonly Dictionary<TTarget, FlowFieldSubscription<TFlowField>> _flowFieldSubscriptions;
		private readonly Func<TTarget, PathfindingMode, TFlowField> _instantiate;

		public FlowFieldObserver(Func<TTarget, PathfindingMode, TFlowField> instantiate) : this(instantiate,
			new Dictionary<TTarget, FlowFieldSubscription<TFlowField>>())
		{
		}

		public FlowFieldObserver(Func<TTarget, PathfindingMode, TFlowField> instantiate,
			IEqualityComparer<TTarget> equalityComparer) : this(instantiate,
			new Dictionary<TTarget, FlowFieldSubscription<TFlowField>>(equalityComparer))
		{
		}

		private FlowFieldObserver(Func<TTarget, PathfindingMode, TFlowField> instantiate,
			Dictionary<TTarget, FlowFieldSubscription<TFlowField>> flowFieldSubscriptions)
		{
			_instantiate = instantiate;
			_flowFieldSubscriptions = flowFieldSubscriptions;
		}

		public bool TrySubscribe(TTarget target, out TFlowField flowField, PathfindingMode pathfindingMode)
		{
			// The pathfinding mode matters only when the field is first built; later subscribers
			// get the existing field whatever mode they pass.
			if (_flowFieldSubscriptions.TryGetValue(target, out var subscription))
			{
				subscription.AddSubscription();
				flowField = subscription.FlowField;
			}
			else
			{
				flowField = _instantiate(target, pathfindingMode);
				_flowFieldSubscriptions.Add(target, new FlowFieldSubscription<TFlowField>(flowField));
			}

			// A null field from the factory is still stored with a count of one, so the caller
			// gets false and later calls for that target keep getting null until the entry is
			// unsubscribed.
			return flowField != null;
		}

		public void Unsubscribe(TTarget target)
		{
			if (_flowFieldSubscriptions.TryGetValue(target, out var subscription))
			{
				subscription.RemoveSubscription();
				// Example: two subscriptions and then one unsubscribe leave the count at 1 and the
				// field alive; the second unsubscribe reaches 0, removes the entry and disposes
				// the field.
				if (subscription.SubscribersCount == 0)
				{
					_flowFieldSubscriptions.Remove(target);
					if (subscription.FlowField != null)
						subscription.FlowField.Dispose();
				}
			}
			else
			{
				throw new ApplicationException(
					$"FlowFieldObserver - Unsubscribe: Requested FF ({target}) does not exist!");
			}
		}
	}

	public class FlowFieldSubscription<TFlowField> where TFlowField : IFlowField
	{
		public TFlowField FlowField { get; }
		public int SubscribersCount { get; private set; }

		public FlowFieldSubscription(TFlowField flowField)
		{
			FlowField = flowField;
			SubscribersCount = 1;
		}

		public void AddSubscription()
		{
			SubscribersCount++;
		}

		public void RemoveSubscription()
		{
			SubscribersCount--;
		}
	}
}
