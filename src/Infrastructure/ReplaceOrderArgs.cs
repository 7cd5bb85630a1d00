using System;
using Transact.CommonEnums;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Struct representing the arguments passed in when replacing an order.
    /// </summary>
    internal struct ReplaceOrderArgs
    {
        /// <summary>
        /// The order id to replace.
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        public int Quantity { get; set; }
        
        /// <summary>
        /// The limit price when using limit orders
        /// </summary>
        public Nullable<double> LimitPrice { get; set; }
        /// <summary>
        /// The stop price when using stop orders
        /// </summary>
        public Nullable<double> StopPrice { get; set; }
        /// <summary>
        /// Contract
        /// </summary>
        public Contract Contract { get; set; }
    }
}
