using System;
using Transact.CommonEnums;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Struct representing the arguments passed in when placing a new order.
    /// </summary>
    internal struct PlaceOrderArgs
    {
        /// <summary>
        /// Returns true if this is a buy/long position.
        /// </summary>
        public bool Buy { get; set; }
        /// <summary>
        /// Quantity
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// The order type to use.
        /// </summary>
        public enumOrderTypes OrderType { get; set; }
        /// <summary>
        /// The preferred order restriction.
        /// </summary>
        public enumOrderRestrictions OrderRestriction { get; set; }
        /// <summary>
        /// Contract
        /// </summary>
        public Contract Contract { get; set; }
        /// <summary>
        /// The limit price when using limit orders
        /// </summary>
        public Nullable<double> LimitPrice { get; set; }
        /// <summary>
        /// The stop price when using stop orders
        /// </summary>
        public Nullable<double> StopPrice { get; set; }
        /// <summary>
        /// Ties the broker's report of the new order back to the place request.
        /// </summary>
        public int Tag { get; set; }
    }
}
