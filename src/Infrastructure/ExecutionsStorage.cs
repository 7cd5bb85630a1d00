using System;
using System.Threading;

using TAOrderAPIWrapper;
using TAWireTypesCPPWrapper;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Extensions;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Relays the account's past and live executions to subscribers on the synchronization context.
    /// </summary>
    internal sealed class ExecutionsStorage : IDisposable
    {
        private readonly OrderAPIWrapper orderApi;
        private readonly SynchronizationContext synchronizationContext;
        private readonly string accountId;

        public event EventHandler<ExecutionAddedEventArgs> AddedExecution = delegate { };

        public ExecutionsStorage(OrderAPIWrapper orderApi, SynchronizationContext synchronizationContext, string accountId)
        {
            this.orderApi = orderApi;
            this.synchronizationContext = synchronizationContext;
            this.accountId = accountId;

            orderApi.OnExecution += OnExecution;

            FillFormStartup();
        }

        /// <summary>
        /// Only detaches the live execution handler.
        /// </summary>
        public void Dispose()
        {
            if (orderApi != null)
            {
                orderApi.OnExecution -= OnExecution;
            }
        }

        private void OnExecution(OrderAPIWrapper sender, WireExecutionWrapper wireExecution)
        {
            // Conversion happens on the API's thread, so the wire object is never touched from the
            // context.
            var e = wireExecution.ToExecution();
            
            synchronizationContext.Post(x =>
                AddedExecution(this, new ExecutionAddedEventArgs{Execution = (ExecutionData) x}), e);
        }

        private void FillFormStartup()
        {
            var wereExecutions = orderApi.GetExecutions();

            foreach (var wireExecution in wereExecutions)
            {
                var e = wireExecution.ToExecution();

                // Past executions are raised later through Post, not inside the constructor, where
                // AddedExecution still has only its empty handler.
                synchronizationContext.Post(x =>
                    AddedExecution(this, new ExecutionAddedEventArgs{Execution = (ExecutionData) x}), e);
            }
        }
    }
}
