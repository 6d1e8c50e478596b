/*
 * Keeps a silver balance that fires OnCurrencyChanged when a different value is written, and
 * converts whole multiples of Constants.SilverInGold into gold.
 */
using System;

namespace Orx.Core.Domain
{
    public class CurrencyStorage
    {
        private int _silverAmount;

        public event Action OnCurrencyChanged;

        public int SilverAmount
        {
            get => _silverAmount;
            private set
            {
                if(_silverAmount!= value)
                {
                    // A negative result is stored as zero, so subtracting more than the balance
                    // empties it instead of going below zero.
                    _silverAmount = value < 0 ? 0 : value;
                    OnCurrencyChanged?.Invoke();
                }
            }
        }

        public void AddSilver(int amount)
        {
            SilverAmount += amount;
        }

        public int CashOutGold()
        {
            // Integer division drops the remainder: at 100 silver per gold, 250 silver returns 2
            // and leaves 50; below one gold nothing changes and 0 is returned.
            int amountResult = SilverAmount / Constants.SilverInGold;
            if(amountResult > 0)
            {
                SilverAmount %= Constants.SilverInGold;
            }

            return amountResult;
        }
    }
}
