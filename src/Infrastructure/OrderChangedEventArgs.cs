using System;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// EventArgs representing an order change
    /// </summary>
    public sealed class OrderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Returns the order that was most recently changed.
        /// </summary>
        public TransactOrder Order { get; set; }
    }
}
