/*
 * Gives each entity a Guid identity that drives equality and hashing, plus a dispose sequence that
 * notifies the subclass, an optional mediator and event subscribers, in that order.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;

namespace Orx.Core.Domain
{
	/// <summary>
	/// IEquatable based on Guid
	/// </summary>
	public abstract class BaseEntity : IEntity, IBaseEntityWithMediator
	{
		private bool _isDisposing;
		private IBaseEntityEventsMediator _entityEventsMediator;

		public Guid Id { get; }
		public bool IsDisposing => _isDisposing;

		public event EventHandler OnDisposed;

		protected BaseEntity()
		{
			Id = Guid.NewGuid();
		}

		protected BaseEntity(Guid id)
		{
			Id = id;
		}

		public bool Equals(IEntity other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Two different instances with the same Id compare equal.
			return Id == other.Id;

		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IEntity);
		}

		/// <summary>
		/// The hash comes from Id alone, matching Equals so entities work as dictionary and set
		/// keys.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public virtual void SetEventsMediator(IBaseEntityEventsMediator mediator)
		{
			_entityEventsMediator = mediator;
		}

		protected virtual void Disposed() { }

		public void Dispose()
		{
			// The flag is set first, so the subclass hook, the mediator and the listeners all see
			// IsDisposing as true.
			_isDisposing = true;
			Disposed();
			// The mediator is optional and is skipped if SetEventsMediator was never called.
			_entityEventsMediator?.OnDisposed();
			OnDisposed?.Invoke(this, EventArgs.Empty);
		}
	}
}
