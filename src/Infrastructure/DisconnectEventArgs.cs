/*
 * Event data carrying the price session's disconnect message to Disconnected subscribers.
 */
using System;

namespace TransactPlugin.Infrastructure
{
	internal sealed class DisconnectEventArgs : EventArgs
    {
		public string Message { get; set; }
	}
}
