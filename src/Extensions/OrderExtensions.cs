/*
 * Translates wire-level orders and order events from the Transact wrapper types into the desktop
 * trading model's prices, states, reasons and order types, and converts order types back for
 * outgoing requests. Prices are read as tick counts and turned into decimals through the order's
 * contract. Event mappings are split by whether the order is new or already known, and every
 * mapping throws on values it does not list, so callers must pass only supported events and types.
 */
namespace TransactPlugin.Extensions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using InteractiveData.eSignalDesktop.Trading;

    using TAWireTypesCPPWrapper;

    using Transact.CommonEnums;

    using TransactPlugin.Infrastructure;

    [ExcludeFromCodeCoverage]
    internal static class OrderExtensions
    {
        /// <summary>
        /// Only limit and stop-limit orders carry a limit price; for market or stop orders the
        /// result is null rather than a converted zero tick count.
        /// </summary>
        public static double? LimitPrice(this WireOrderWrapper order)
        {
            return order.HaveLimitPrice() ? order.Contract.TicksToDecimal(order.price) : (double?)null;
        }

        /// <summary>
        /// Only stop and stop-limit orders carry a stop price, so a stop-limit order yields both
        /// this value and a limit price.
        /// </summary>
        public static double? StopPrice(this WireOrderWrapper order)
        {
            return order.HaveStopPrice() ? order.Contract.TicksToDecimal(order.stopPrice) : (double?)null;
        }

        /// <summary>
        /// Maps the event that first reports an order to its initial state, including a rejection
        /// at submission.
        /// </summary>
        public static OrderState OrderStateForNewOrder(this enumsOrderEvent orderEvent, WireOrderWrapper order)
        {
            switch (orderEvent)
            {
                case enumsOrderEvent.OrderEvent_Executed: 
                    // A fill completes the order only once nothing remains: for an order of 10
                    // with 4 filled, remaining is 6 and the state stays Active.
                    return order.remainingQuantity == 0 ? OrderState.Completed : OrderState.Active;
                case enumsOrderEvent.OrderEvent_ModifPassed: 
                    return OrderState.Active;
                case enumsOrderEvent.OrderEvent_Cancelled: 
                    return OrderState.Cancelled;
                case enumsOrderEvent.OrderEvent_OrderPassed: 
                    return OrderState.Active;
                case enumsOrderEvent.OrderEvent_Rejected: 
                    return OrderState.Rejected;
                case enumsOrderEvent.OrderState_Changed: 
                case enumsOrderEvent.OrderState_NotifyUsers: 
                    return OrderState.Active;
                default:
                    // Events not listed here throw, so a new wire event value must be added to
                    // this switch before it reaches this method.
                    throw new ArgumentOutOfRangeException("orderEvent", orderEvent, "Unsupported order event");
            }
        }

        /// <summary>
        /// Same mapping as for new orders, except that a rejected event is not listed and falls
        /// into the throwing default.
        /// </summary>
        public static OrderState OrderStateForExistingOrder(this enumsOrderEvent orderEvent, WireOrderWrapper order)
        {
            switch (orderEvent)
            {
                case enumsOrderEvent.OrderEvent_Executed: 
                    return order.remainingQuantity == 0 ? OrderState.Completed : OrderState.Active;
                case enumsOrderEvent.OrderEvent_ModifPassed: 
                    return OrderState.Active;
                case enumsOrderEvent.OrderEvent_Cancelled: 
                    return OrderState.Cancelled;
                case enumsOrderEvent.OrderEvent_OrderPassed: 
                    return OrderState.Active;
                case enumsOrderEvent.OrderState_Changed:
                    return OrderState.Active;
                case enumsOrderEvent.OrderState_NotifyUsers:
                    return OrderState.Active;
                default:
                    throw new ArgumentOutOfRangeException("orderEvent", orderEvent, "Unsupported order event");
            }
        }

        /// <summary>
        /// The four operation events report success, while rejection and the two order-state
        /// notifications report failure.
        /// </summary>
        public static StateReason ToStateReason(this enumsOrderEvent orderEvent)
        {
            switch (orderEvent)
            {
                case enumsOrderEvent.OrderEvent_Executed:
                case enumsOrderEvent.OrderEvent_ModifPassed:
                case enumsOrderEvent.OrderEvent_Cancelled:
                case enumsOrderEvent.OrderEvent_OrderPassed:
                    return StateReason.LastOperationSuccess;
                case enumsOrderEvent.OrderEvent_Rejected:
                case enumsOrderEvent.OrderState_Changed:
                case enumsOrderEvent.OrderState_NotifyUsers:
                    return StateReason.LastOperationFail;
                default: 
                    throw new ArgumentOutOfRangeException("orderEvent", orderEvent, "Unsupported order event");
            }
        }

        /// <summary>
        /// Builds a two-element array on each call and tests membership, so an order type outside
        /// the two listed ones gives false.
        /// </summary>
        private static bool HaveLimitPrice(this WireOrderWrapper order)
        {
            return new[] { enumOrderTypes.OrderType_Limit, enumOrderTypes.OrderType_StopLimit }.Contains(order.orderType);
        }

        private static bool HaveStopPrice(this WireOrderWrapper order)
        {
            return new[] { enumOrderTypes.OrderType_Stop, enumOrderTypes.OrderType_StopLimit }.Contains(order.orderType);
        }

        /// <summary>
        /// A zero filled price is treated as no fill yet and gives null, so a real fill at tick
        /// count zero cannot be told apart from no fill.
        /// </summary>
        public static double? FilledPrice(this WireOrderWrapper order)
        {
            return order.filledPrice == 0 ? (double?)null : order.Contract.TicksToDecimal(order.filledPrice);
        }

        public static string Id(this WireOrderWrapper order)
        {
            // Invariant culture keeps the identifier text the same whatever the current thread's
            // culture is.
            return order.orderID.ToString(CultureInfo.InvariantCulture);
        }

        public static string Symbol(this WireOrderWrapper order)
        {
            return order.Contract.name;
        }

        /// <summary>
        /// Rejected, cancelled and completed orders can no longer change; every other state counts
        /// as open.
        /// </summary>
        public static bool IsFinalState(this OrderState state)
        {
            return new[] { OrderState.Rejected, OrderState.Cancelled, OrderState.Completed }.Contains(state);
        }

        /// <summary>
        /// Only the four basic order types map; any other wire type throws.
        /// </summary>
        public static OrderType ToEsignalType(this enumOrderTypes orderType)
        {
            switch (orderType)
            {
                case enumOrderTypes.OrderType_Market: return new OrderType(StandardOrderType.Market);
                case enumOrderTypes.OrderType_Limit: return new OrderType(StandardOrderType.Limit);
                case enumOrderTypes.OrderType_Stop: return new OrderType(StandardOrderType.Stop);
                case enumOrderTypes.OrderType_StopLimit: return new OrderType(StandardOrderType.StopLimit);
                default:
                    throw new ArgumentOutOfRangeException("orderType");
            }
        }

        public static enumOrderTypes ToTransactType(this OrderType orderType)
        {
            // The model's order type is read through its numeric value, so a value outside the
            // four standard types reaches the throwing default.
            var standardOrderType = (StandardOrderType)orderType.Value;
            switch (standardOrderType)
            {
                case StandardOrderType.Market: return enumOrderTypes.OrderType_Market;
                case StandardOrderType.Limit: return enumOrderTypes.OrderType_Limit;
                case StandardOrderType.Stop: return enumOrderTypes.OrderType_Stop;
                case StandardOrderType.StopLimit: return enumOrderTypes.OrderType_StopLimit;
                default: 
                    throw new ArgumentOutOfRangeException("orderType");
            }
        }
    }
}
