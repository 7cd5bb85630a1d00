/*
 * Wraps a logged-in price API and order API pair. The constructor loads the account's contracts,
 * reads the account id and hooks the price and disconnect callbacks. It then builds the orders,
 * positions and executions storages on the same synchronization context, giving positions and
 * executions the id as an invariant-culture string. Price updates are posted to that context
 * before PriceUpdated fires.
 */
using System;
using System.Globalization;
using System.Threading;
using TAOrderAPIWrapper;
using TAPriceEngineAPIWrapper;
using TAWireTypesCPPWrapper;
using TransactPlugin.Extensions;

namespace TransactPlugin.Infrastructure
{
	/// <summary>
	/// Owns one logged-in session. Dispose logs off the price API and disposes the orders,
	/// positions and executions storages.
	/// </summary>
	internal sealed class ConnectedAccount : IDisposable
    {
		private readonly TAPriceAPIWrapper priceApi;
		private readonly OrderAPIWrapper orderApi;
		private readonly SynchronizationContext synchronizationContext;

		public int Id { get; private set; }

		public Contract[] AvailableContracts { get; private set; }
		public OrdersStorage OrdersStorage { get; private set; }
		public PositionsStorage PositionsStorage { get; private set; }
		public ExecutionsStorage ExecutionsStorage { get; private set; }

		/// <summary>
		/// Both events start with an empty handler, so they can be raised without a null check even
		/// when nobody has subscribed.
		/// </summary>
		public event EventHandler<PriceUpdateEventArgs> PriceUpdated = (e, args) => { };
		public event EventHandler<DisconnectEventArgs> Disconnected = (e, args) => { };

		public ConnectedAccount(TAPriceAPIWrapper priceApi, OrderAPIWrapper orderApi, SynchronizationContext synchronizationContext)
		{
			this.priceApi = priceApi;
			this.orderApi = orderApi;
			this.synchronizationContext = synchronizationContext;

			FillAvailableContracts();

			Id = priceApi.GetAccountID();
			priceApi.OnPriceUpdate += OnPriceUpdate;
			priceApi.OnSessionDisconnected += OnSessionDisconnected;

			OrdersStorage = new OrdersStorage(orderApi, synchronizationContext);
			PositionsStorage = new PositionsStorage(orderApi, synchronizationContext, Id.ToString(CultureInfo.InvariantCulture));
			ExecutionsStorage = new ExecutionsStorage(orderApi, synchronizationContext, Id.ToString(CultureInfo.InvariantCulture));
		}

		public void Dispose()
		{
			priceApi.Logoff();
			OrdersStorage.Dispose();
			PositionsStorage.Dispose();
			ExecutionsStorage.Dispose();
		}

		public WireContractWrapper ContractForContractId(int contractId)
		{
			return priceApi.GetContract(contractId);
		}

		private void OnSessionDisconnected(TAPriceAPIWrapper sender, string msg)
		{
			// Unlike price updates, this is raised directly on the thread that delivered the
			// callback and is not posted to the synchronization context.
			Disconnected(this, new DisconnectEventArgs { Message = msg });
		}

		public void SubscribeForPrices(string symbol)
		{
			priceApi.SubscribePriceStream(symbol, true);
		}

		public void UnsubscribeForPrices(string symbol)
		{
			priceApi.UnSubscribePriceStream(symbol);
		}

		private void OnPriceUpdate(TAPriceAPIWrapper sender, WirePriceWrapper price)
		{
			// Post queues the work without waiting. The price is disposed only after every
			// PriceUpdated handler has returned, so a handler must not keep the price object for
			// later use.
			synchronizationContext.Post(state =>
			{
				PriceUpdated(this, new PriceUpdateEventArgs { Price = price });

				price.Dispose();
			}, null);
		}

		private void FillAvailableContracts()
		{
			AvailableContracts = orderApi.GetAccountContracts().ToContracts();
		}
	}
}
