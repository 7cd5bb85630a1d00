using System;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// EventArgs representing a position change
    /// </summary>
    public sealed class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Returns the position that was most recently changed.
        /// </summary>
        public TransactPosition Position { get; set; }
    }
}
