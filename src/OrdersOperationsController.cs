/*
 * Turns place, replace and cancel requests from the host into calls on the connected account's
 * order storage, and reports each outcome back on its IMethodRequest. Place and replace requests
 * are parked in dictionaries until Plugin passes the resulting order events to OnNewOrder or
 * OnChangedOrder, which resolve and drop the entry. Placements are matched by a random tag that
 * travels with the order, and replacements by the numeric order Id. Cancels are answered as soon
 * as the storage call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using InteractiveData.eSignalDesktop.Trading.Internals;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    internal sealed class OrdersOperationsController
    {
        private readonly ConnectedAccount connectedAccount;

        /// <summary>
        /// Keyed by the random tag given to PlaceOrderArgs; an entry lives from the storage call
        /// until the matching OnNewOrder or a caught failure.
        /// </summary>
        private readonly IDictionary<int, IMethodRequest> ordersInPlacing = new Dictionary<int, IMethodRequest>();
        /// <summary>
        /// Keyed by int.Parse(order.Id) of the order being replaced.
        /// </summary>
        private readonly IDictionary<int, IMethodRequest> ordersInChanging = new Dictionary<int, IMethodRequest>();
        private readonly Random random = new Random();

        public OrdersOperationsController(ConnectedAccount connectedAccount)
        {
            this.connectedAccount = connectedAccount;
        }

        public void OnNewOrder(TransactOrder order)
        {
            IMethodRequest request;
            // Orders without a pending entry, such as ones not placed through this controller, are
            // ignored here; Plugin still forwards them to the host.
            if (!ordersInPlacing.TryGetValue(order.Tag, out request))
                return;

            ordersInPlacing.Remove(order.Tag);

            // A new order in Failed state fails the request with its reason; any other state
            // succeeds it with the Id the order now has.
            if (order.State == OrderState.Failed)
                request.Failed(order.Reason);
            else
                request.Succeeded(order.Id);
        }

        public void OnChangedOrder(TransactOrder order)
        {
            IMethodRequest request;
            // int.Parse throws for an Id that is not a decimal integer, before the dictionary is
            // consulted.
            var reference = int.Parse(order.Id);
            if (!ordersInChanging.TryGetValue(reference, out request))
                return;

            ordersInChanging.Remove(reference);

            // Only a StateReason of LastOperationFail counts as a failed replace; every other
            // change resolves the pending request as succeeded.
            if (order.StateReason == StateReason.LastOperationFail)
                request.Failed(order.Reason);
            else
                request.Succeeded(order.Id);
        }

        public void PlaceOrder(TransactOrder order, IMethodRequest request)
        {
            var tag = random.Next();
            // Enumerable.First throws InvalidOperationException when no contract has the symbol;
            // it runs before the try, so that exception reaches the caller rather than
            // request.Failed.
            var contract = connectedAccount.AvailableContracts.First(availableContract => availableContract.Symbol == order.Symbol);
            var priceFormat = contract.PriceFormat;
            var args = new PlaceOrderArgs
                       {
                           Buy = IsBuyOrder(order),
                           OrderType = order.Type.ToTransactType(),
                           Quantity = order.TotalQuantity,
                           Contract = contract,
                           LimitPrice = order.LimitPrice.EsignalPriceToTransactPrice(priceFormat),
                           StopPrice = order.StopPrice.EsignalPriceToTransactPrice(priceFormat),
                           Tag = tag,
                       };
            try
            {
                // Registered before the storage call, so an order event raised during that call
                // can already find the request.
                ordersInPlacing[tag] = request;
                connectedAccount.OrdersStorage.PlaceOrder(args);
            }
            catch (InvalidOperationException exception)
            {
                // Removing the entry on failure keeps a rejected placement from being resolved a
                // second time by a later event.
                ordersInPlacing.Remove(tag);
                request.Failed(exception.Message);
            }
        }

        private static bool IsBuyOrder(OrderData order)
        {
            // Buy and BuyCover map to Buy = true; every other action is sent as a sell.
            return order.Action == OrderAction.Buy || order.Action == OrderAction.BuyCover;
        }

        public void ReplaceOrder(TransactOrder order, IMethodRequest request)
        {
            var contract = connectedAccount.AvailableContracts.First(availableContract => availableContract.Symbol == order.Symbol);
            // Stored under the platform Id, while the storage is addressed by BrokerID, so the
            // order needs both fields to be numeric.
            var id = int.Parse(order.Id);
            var args = new ReplaceOrderArgs
                       {
                           Contract = contract,
                           LimitPrice = order.LimitPrice.EsignalPriceToTransactPrice(contract.PriceFormat),
                           StopPrice = order.StopPrice.EsignalPriceToTransactPrice(contract.PriceFormat),
                           OrderId = int.Parse(order.BrokerID),
                           Quantity = order.TotalQuantity,
                       };
            try
            {
                ordersInChanging[id] = request;
                connectedAccount.OrdersStorage.ReplaceOrder(args);
            }
            catch (InvalidOperationException exception)
            {
                ordersInChanging.Remove(id);
                request.Failed(exception.Message);
            }
        }

        public void CancelOrder(string orderId, IMethodRequest request)
        {
            try
            {
                connectedAccount.OrdersStorage.CancelOrder(orderId);
                // Succeeds as soon as the storage call returns, without waiting for an order
                // event. Only InvalidOperationException is turned into a failure.
                request.Succeeded(orderId);
            }
            catch (InvalidOperationException exception)
            {
                request.Failed(exception.Message);
            }
        }
    }
}
