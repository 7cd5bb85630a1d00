using System;
using TAWireTypesCPPWrapper;

namespace TransactPlugin.Infrastructure
{
    internal sealed class PriceUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Disposed once every handler returns.
        /// </summary>
        public WirePriceWrapper Price { get; set; }
    }
}
