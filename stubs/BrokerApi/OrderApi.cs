// Replacement for the broker's order API: places, modifies and cancels orders of the logged-in
// account in the in-process broker, fills market orders at the last trade price and keeps the
// account's executions and positions.
using System;
using System.Linq;
using TAWireTypesCPPWrapper;
using Transact.CommonEnums;

namespace TAOrderAPIWrapper
{
    public delegate void OrderEventHandler(OrderAPIWrapper sender, WireOrderWrapper order, enumsOrderEvent orderEvent);

    public delegate void ExecutionHandler(OrderAPIWrapper sender, WireExecutionWrapper execution);

    public delegate void PositionHandler(OrderAPIWrapper sender, WirePositionWrapper position);

    public class OrderAPIWrapper
    {
        private Ledger ledger;

        public event OrderEventHandler OnOrderEvent = delegate { };
        public event ExecutionHandler OnExecution = delegate { };
        public event PositionHandler OnPositionChanged = delegate { };

        public enumErrors Login(string login, string password, enumAPIMode mode, string account, int accountId)
        {
            var error = Broker.CheckLogin(login, password, account, accountId);
            if (error == enumErrors.OK)
            {
                ledger = Broker.LedgerOf(accountId);
            }
            return error;
        }

        public void Logoff()
        {
            ledger = null;
        }

        public WireContractWrapper[] GetAccountContracts()
        {
            return Broker.Contracts.ToArray();
        }

        public WireOrderWrapper[] GetOrders()
        {
            return ledger.Orders.Select(order => order.Copy()).ToArray();
        }

        public WireExecutionWrapper[] GetExecutions()
        {
            return ledger.Executions.ToArray();
        }

        public WirePositionWrapper[] GetPositions()
        {
            return ledger.Positions.Select(position => position.Copy()).ToArray();
        }

        public string GetErrorString(enumErrors errorCode)
        {
            return Broker.ErrorText(errorCode);
        }

        /// <summary>
        /// Prices are in ticks, zero for none. A limit or stop order without its price is taken and
        /// then rejected; a market order fills at once at the last trade price.
        /// </summary>
        public enumErrors PlaceOrder(int contractId, bool buy, enumOrderTypes orderType, enumOrderRestrictions restriction,
            int quantity, int price, int stopPrice, int tag)
        {
            var contract = Broker.Contracts.FirstOrDefault(c => c.id == contractId);
            if (contract == null)
            {
                return enumErrors.UnknownContract;
            }
            if (quantity < 1)
            {
                return enumErrors.InvalidQuantity;
            }

            var order = new WireOrderWrapper
                {
                    orderID = ++Broker.LastOrderId,
                    Contract = contract,
                    buy = buy,
                    orderType = orderType,
                    restriction = restriction,
                    quantity = quantity,
                    remainingQuantity = quantity,
                    price = price,
                    stopPrice = stopPrice,
                    tag = tag,
                };
            ledger.Orders.Add(order);

            var hasLimit = orderType != enumOrderTypes.OrderType_Limit && orderType != enumOrderTypes.OrderType_StopLimit || price != 0;
            var hasStop = orderType != enumOrderTypes.OrderType_Stop && orderType != enumOrderTypes.OrderType_StopLimit || stopPrice != 0;
            if (!hasLimit || !hasStop)
            {
                order.text = hasLimit ? "The stop price is missing" : "The limit price is missing";
                Raise(order, enumsOrderEvent.OrderEvent_Rejected);
                return enumErrors.OK;
            }

            Raise(order, enumsOrderEvent.OrderEvent_OrderPassed);
            if (orderType == enumOrderTypes.OrderType_Market)
            {
                Fill(order);
            }
            return enumErrors.OK;
        }

        public enumErrors ModifyOrder(int orderId, int quantity, int price, int stopPrice)
        {
            var order = ledger.Orders.FirstOrDefault(o => o.orderID == orderId);
            var error = CheckLive(order);
            if (error != enumErrors.OK)
            {
                return error;
            }
            if (quantity < 1)
            {
                return enumErrors.InvalidQuantity;
            }

            order.remainingQuantity += quantity - order.quantity;
            order.quantity = quantity;
            order.price = price;
            order.stopPrice = stopPrice;
            Raise(order, enumsOrderEvent.OrderEvent_ModifPassed);
            return enumErrors.OK;
        }

        public enumErrors CancelOrder(int orderId)
        {
            var order = ledger.Orders.FirstOrDefault(o => o.orderID == orderId);
            var error = CheckLive(order);
            if (error == enumErrors.OK)
            {
                Raise(order, enumsOrderEvent.OrderEvent_Cancelled);
            }
            return error;
        }

        private static enumErrors CheckLive(WireOrderWrapper order)
        {
            if (order == null)
            {
                return enumErrors.UnknownOrder;
            }
            var live = order.orderStatus == enumsOrderEvent.OrderEvent_OrderPassed || order.orderStatus == enumsOrderEvent.OrderEvent_ModifPassed;
            return live ? enumErrors.OK : enumErrors.OrderNotLive;
        }

        private void Raise(WireOrderWrapper order, enumsOrderEvent orderEvent)
        {
            order.orderStatus = orderEvent;
            OnOrderEvent(this, order.Copy(), orderEvent);
        }

        /// <summary>
        /// Fills what remains at the last trade price, which becomes a new trade of that size.
        /// </summary>
        private void Fill(WireOrderWrapper order)
        {
            var book = Broker.Books[order.Contract.id];
            var execution = new WireExecutionWrapper
                {
                    executionID = ++Broker.LastExecutionId,
                    orderID = order.orderID,
                    Contract = order.Contract,
                    buy = order.buy,
                    quantity = order.remainingQuantity,
                    price = book.LastPrice,
                    time = DateTime.UtcNow,
                };
            order.filledPrice = book.LastPrice;
            order.remainingQuantity = 0;
            Raise(order, enumsOrderEvent.OrderEvent_Executed);

            ledger.Executions.Add(execution);
            OnExecution(this, execution);
            OnPositionChanged(this, UpdatePosition(execution).Copy());

            book.LastSize = execution.quantity;
            Broker.SendPrice(order.Contract);
        }

        /// <summary>
        /// Adding to a position averages its price; reducing keeps it; opening or reversing starts
        /// it at the fill price.
        /// </summary>
        private WirePositionWrapper UpdatePosition(WireExecutionWrapper execution)
        {
            var position = ledger.Positions.FirstOrDefault(p => p.Contract == execution.Contract);
            if (position == null)
            {
                position = new WirePositionWrapper { Contract = execution.Contract };
                ledger.Positions.Add(position);
            }

            var fill = execution.buy ? execution.quantity : -execution.quantity;
            var price = execution.Contract.TicksToDecimal(execution.price);
            var total = position.netQuantity + fill;
            if (total == 0)
            {
                position.averagePrice = 0;
            }
            else if (Math.Sign(total) != Math.Sign(position.netQuantity))
            {
                position.averagePrice = price;
            }
            else if (Math.Sign(fill) == Math.Sign(total))
            {
                position.averagePrice = (position.averagePrice * position.netQuantity + price * fill) / total;
            }
            position.netQuantity = total;
            return position;
        }
    }
}
