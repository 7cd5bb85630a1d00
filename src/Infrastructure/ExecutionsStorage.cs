/*
 * Subscribes to the order API's execution callback first, then loads the account's existing
 * executions into a list that nothing later changes. Each live wire execution is converted on the
 * callback thread. Only the converted ExecutionData goes through Post's state argument, so
 * subscribers receive it on the synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using TAOrderAPIWrapper;
using TAWireTypesCPPWrapper;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Extensions;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// Holds the account's past executions and relays live ones to subscribers on the synchronization
    /// context.
    /// </summary>
    internal sealed class ExecutionsStorage : IDisposable
    {
        private readonly OrderAPIWrapper orderApi;
        private readonly SynchronizationContext synchronizationContext;
        private readonly string accountId;

        /// <summary>
        /// Written only by FillFromStartup in the constructor.
        /// </summary>
        private readonly List<ExecutionData> executions = new List<ExecutionData>();

        public event EventHandler<ExecutionAddedEventArgs> ExecutionAdded = delegate { };

        /// <summary>
        /// The account's executions at start; live ones come only through ExecutionAdded.
        /// </summary>
        public IEnumerable<ExecutionData> Executions
        {
            // Returns the internal list itself, not a copy.
            get { return executions; }
        }

        public ExecutionsStorage(OrderAPIWrapper orderApi, SynchronizationContext synchronizationContext, string accountId)
        {
            this.orderApi = orderApi;
            this.synchronizationContext = synchronizationContext;
            this.accountId = accountId;

            // Hooking the callback before the startup load means an execution that arrives during
            // the load is still raised. Such an execution may then appear both in Executions and
            // through ExecutionAdded.
            orderApi.OnExecution += OnExecution;

            FillFromStartup();
        }

        public void Dispose()
        {
            if (orderApi != null)
            {
                orderApi.OnExecution -= OnExecution;
            }
        }

        private void OnExecution(OrderAPIWrapper sender, WireExecutionWrapper wireExecution)
        {
            // The wire object is converted here, before posting, so the posted work never touches
            // the wire type.
            var execution = wireExecution.ToExecution();
            
            synchronizationContext.Post(state =>
                ExecutionAdded(this, new ExecutionAddedEventArgs{Execution = (ExecutionData) state}), execution);
        }

        private void FillFromStartup()
        {
            foreach (var wireExecution in orderApi.GetExecutions())
            {
                executions.Add(wireExecution.ToExecution());
            }
        }
    }
}
