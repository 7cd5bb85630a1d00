using System;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Event arguments used for the PositionAdded event.
    /// </summary>
    internal sealed class PositionAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Returns the added position.
        /// </summary>
        public TransactPosition Position { get; set; }
    }
}
