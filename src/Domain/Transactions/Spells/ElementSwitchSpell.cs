/*
 * Switches the target entity's element to its paired opposite and keeps the element level. Fire
 * and Water swap, as do Wind and Earth, Fury and Aether, and Darkness and Sacred.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class ElementSwitchSpell : BaseTransaction
    {
        private readonly IEntityWithElement _entityWithElement;

        public ElementSwitchSpell(IEntityWithElement entityWithElement)
        {
            _entityWithElement = entityWithElement;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // A null target, or an entity whose element is Neutral, is left unchanged and the
            // spell still succeeds.
            if (_entityWithElement == null)
            {
                return true;
            }

            var elementCode = _entityWithElement.Element.Code;
            if (elementCode == ElementCode.Neutral)
            {
                return true;
            }

            // Any element outside the eight pairs maps to Neutral, which the check below treats as
            // "make no change".
            var desiredElement = elementCode switch
            {
                ElementCode.Fire => ElementCode.Water,
                ElementCode.Water => ElementCode.Fire,
                ElementCode.Wind => ElementCode.Earth,
                ElementCode.Earth => ElementCode.Wind,
                ElementCode.Fury => ElementCode.Aether,
                ElementCode.Darkness => ElementCode.Sacred,
                ElementCode.Aether => ElementCode.Fury,
                ElementCode.Sacred => ElementCode.Darkness,

                _ => ElementCode.Neutral
            };

            if (desiredElement != ElementCode.Neutral)
            {
                // A new Element is built from the swapped code and the old level, so Fire at level
                // 2 becomes Water at level 2.
                _entityWithElement.SetElement(new Element(desiredElement, _entityWithElement.Element.Level));
            }

            return true;
        }
    }
}
