using System;
using InteractiveData.eSignalDesktop.Trading;
using TAWireTypesCPPWrapper;
using Transact.CommonEnums;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    /// <summary>
    /// An order as the host sees it, prices in the host's scale. The host builds one for a new
    /// order; the orders storage builds and updates them from the broker's orders.
    /// </summary>
    public sealed class TransactOrder : OrderData
    {
        public event EventHandler<OrderChangedEventArgs> OrderChanged = delegate { };

        /// <summary>
        /// The tag the order was placed with, carried back by the broker.
        /// </summary>
        public int Tag { get; set; }
        public string Reason { get; set; }
        public StateReason StateReason { get; set; }
        public string BrokerID { get; set; }

        public TransactOrder()
        {
        }

        internal TransactOrder(WireOrderWrapper order, enumsOrderEvent orderEvent)
        {
            State = orderEvent.OrderStateForNewOrder(order);
            Assign(order, orderEvent);
        }

        internal void Update(WireOrderWrapper order, enumsOrderEvent orderEvent)
        {
            State = orderEvent.OrderStateForExistingOrder(order);
            Assign(order, orderEvent);
            OrderChanged(this, new OrderChangedEventArgs { Order = this });
        }

        private void Assign(WireOrderWrapper order, enumsOrderEvent orderEvent)
        {
            var priceFormat = order.Contract.priceFormat;
            Id = order.Id();
            BrokerID = order.Id();
            Symbol = order.Symbol();
            Action = order.buy ? OrderAction.Buy : OrderAction.Sell;
            Type = order.orderType.ToEsignalType();
            TotalQuantity = order.quantity;
            FilledQuantity = order.quantity - order.remainingQuantity;
            LimitPrice = order.LimitPrice().TransactPriceToEsignalPrice(priceFormat);
            StopPrice = order.StopPrice().TransactPriceToEsignalPrice(priceFormat);
            AverageFillPrice = order.FilledPrice().TransactPriceToEsignalPrice(priceFormat);
            Tag = order.tag;
            Reason = order.text;
            StateReason = orderEvent.ToStateReason();
        }
    }
}
