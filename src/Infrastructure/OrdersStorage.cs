/*
 * Keeps the account's order list. The list is seeded from the order API once, at construction.
 * After that, every order event from the API is posted to the given synchronization context. There
 * the order with the same id is updated in place, or a new order is appended and announced through
 * OrderAdded. Place, replace and cancel call the API directly and pass its result to ThrowOnError;
 * any order changes come back only through those events. Dispose detaches the event handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TAOrderAPIWrapper;
using TAWireTypesCPPWrapper;
using Transact.CommonEnums;
using TransactPlugin.Extensions;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// The account's orders. Broker order events are handled on the synchronization context: a
    /// known order is updated and raises OrderChanged, any other is added and raises OrderAdded.
    /// </summary>
    internal sealed class OrdersStorage : IDisposable
    {
        private readonly OrderAPIWrapper orderApi;
        private readonly SynchronizationContext synchronizationContext;
        /// <summary>
        /// After construction, the list is changed only inside callbacks posted to the
        /// synchronization context.
        /// </summary>
        private readonly List<TransactOrder> orders;

        /// <summary>
        /// The no-op default lets the event be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<OrderAddedEventArgs> OrderAdded = delegate { };

        public OrdersStorage(OrderAPIWrapper orderApi, SynchronizationContext synchronizationContext)
        {
            this.orderApi = orderApi;
            this.synchronizationContext = synchronizationContext;

            // The snapshot is taken before the handler is attached. Each initial order is built
            // from the order's own status.
            orders = orderApi.GetOrders().Select(order => new TransactOrder(order, order.orderStatus)).ToList();
            orderApi.OnOrderEvent += OnOrderEvent;
        }

        public IEnumerable<TransactOrder> Orders
        {
            get { return orders; }
        }

        public void Dispose()
        {
            orderApi.OnOrderEvent -= OnOrderEvent;
        }

        /// <summary>
        /// Prices go out in ticks of the contract.
        /// </summary>
        public void PlaceOrder(PlaceOrderArgs args)
        {
            orderApi.PlaceOrder(args.Contract.Id, args.Buy, args.OrderType, args.OrderRestriction, args.Quantity,
                args.LimitPrice.PriceToTicks(args.Contract), args.StopPrice.PriceToTicks(args.Contract), args.Tag)
                .ThrowOnError(orderApi);
        }

        public void ReplaceOrder(ReplaceOrderArgs args)
        {
            orderApi.ModifyOrder(args.OrderId, args.Quantity,
                args.LimitPrice.PriceToTicks(args.Contract), args.StopPrice.PriceToTicks(args.Contract))
                .ThrowOnError(orderApi);
        }

        public void CancelOrder(string orderId)
        {
            // The id must parse as an invariant-culture integer, for example "17" becomes 17.
            // Anything else throws FormatException before the API is called.
            orderApi.CancelOrder(int.Parse(orderId, CultureInfo.InvariantCulture)).ThrowOnError(orderApi);
        }

        private void OnOrderEvent(OrderAPIWrapper sender, WireOrderWrapper wireOrder, enumsOrderEvent orderEvent)
        {
            // Logging happens on the API's calling thread, before the work is posted.
            Logger.Info(wireOrder);

            synchronizationContext.Post(state =>
            {
                // This is a linear scan comparing ids with the wire order's Id(). The first match
                // is taken.
                var order = orders.FirstOrDefault(known => known.Id == wireOrder.Id());
                if (order != null)
                {
                    order.Update(wireOrder, orderEvent);
                    return;
                }

                order = new TransactOrder(wireOrder, orderEvent);
                orders.Add(order);
                // OrderAdded fires only for an id not already in the list; a known order is
                // updated above and raises nothing here.
                OrderAdded(this, new OrderAddedEventArgs { Order = order });
            }, null);
        }
    }
}
