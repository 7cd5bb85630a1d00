/*
 * Turns a broker position into the host's position data. The constructor fixes the account and
 * symbol once. The constructor and Update share one assignment step that copies the net quantity
 * and converts the average price by the contract's price format. Only Update raises
 * PositionChanged, so a newly built position announces nothing.
 */
using System;
using InteractiveData.eSignalDesktop.Trading;
using TAWireTypesCPPWrapper;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    /// <summary>
    /// A position of the account in one contract, the average price in the host's scale.
    /// </summary>
    public sealed class TransactPosition : PositionData
    {
        /// <summary>
        /// Starting with an empty delegate lets Update raise the event without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler<PositionChangedEventArgs> PositionChanged = delegate { };

        internal TransactPosition(WirePositionWrapper position, string accountId)
        {
            AccountId = accountId;
            Symbol = position.Contract.name;
            Assign(position);
        }

        internal void Update(WirePositionWrapper position)
        {
            Assign(position);
            PositionChanged(this, new PositionChangedEventArgs { Position = this });
        }

        private void Assign(WirePositionWrapper position)
        {
            Quantity = position.netQuantity;
            AveragePrice = position.averagePrice.TransactPriceToEsignalPrice(position.Contract.priceFormat);
        }
    }
}
