using System;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Event arguments to used for the PositionAddedEvent.
    /// </summary>
    internal sealed class PositionAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Returns the added position.
        /// </summary>
        public TransactPosition Position { get; set; }
    }
}
