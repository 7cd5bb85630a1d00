/*
 * Event data holding one execution for ExecutionAdded subscribers.
 */
using System;
using InteractiveData.eSignalDesktop.Trading;

namespace TransactPlugin.Infrastructure
{
    public class ExecutionAddedEventArgs : EventArgs
    {
        public ExecutionData Execution { get; set; }
    }
}
