/*
 * Event data holding one TransactOrder for subscribers to an order-added event.
 */
using System;

namespace TransactPlugin.Infrastructure
{
	internal sealed class OrderAddedEventArgs : EventArgs
    {
		public TransactOrder Order { get; set; }
	}
}
