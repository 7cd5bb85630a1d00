/*
 * Keeps the account's positions, matched by contract name. The list is seeded from the order API
 * at construction, with the given account id stamped on each position. After that, every position
 * change from the API is posted to the synchronization context. There the position with the same
 * symbol is updated, or a new position is appended and announced through PositionAdded. Dispose
 * detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TAOrderAPIWrapper;
using TAWireTypesCPPWrapper;

namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// The account's positions, one per symbol. Broker position changes are handled on the
    /// synchronization context.
    /// </summary>
    internal sealed class PositionsStorage : IDisposable
    {
        private readonly OrderAPIWrapper orderApi;
        private readonly SynchronizationContext synchronizationContext;
        private readonly string accountId;
        private readonly List<TransactPosition> positions;

        public event EventHandler<PositionAddedEventArgs> PositionAdded = delegate { };

        public PositionsStorage(OrderAPIWrapper orderApi, SynchronizationContext synchronizationContext, string accountId)
        {
            this.orderApi = orderApi;
            this.synchronizationContext = synchronizationContext;
            // The account id is used only to stamp the positions built here, both the initial ones
            // and later new ones.
            this.accountId = accountId;

            positions = orderApi.GetPositions().Select(position => new TransactPosition(position, accountId)).ToList();
            orderApi.OnPositionChanged += OnPositionChanged;
        }

        public IEnumerable<TransactPosition> Positions
        {
            get { return positions; }
        }

        public void Dispose()
        {
            orderApi.OnPositionChanged -= OnPositionChanged;
        }

        private void OnPositionChanged(OrderAPIWrapper sender, WirePositionWrapper wirePosition)
        {
            synchronizationContext.Post(state =>
            {
                // Matching uses the symbol alone, so repeated changes for one contract name keep
                // updating a single entry.
                var position = positions.FirstOrDefault(known => known.Symbol == wirePosition.Contract.name);
                if (position != null)
                {
                    position.Update(wirePosition);
                    return;
                }

                position = new TransactPosition(wirePosition, accountId);
                positions.Add(position);
                // PositionAdded fires only the first time a symbol appears.
                PositionAdded(this, new PositionAddedEventArgs { Position = position });
            }, null);
        }
    }
}
