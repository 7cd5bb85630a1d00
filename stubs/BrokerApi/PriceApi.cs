// Replacement for the broker's price engine API: logs a user in to the in-process broker and
// streams the book and last trade of the subscribed contracts.
using System.Collections.Generic;
using System.Linq;
using TAWireTypesCPPWrapper;
using Transact.CommonEnums;

namespace TAPriceEngineAPIWrapper
{
    public delegate void PriceUpdateHandler(TAPriceAPIWrapper sender, WirePriceWrapper price);

    public delegate void SessionDisconnectedHandler(TAPriceAPIWrapper sender, string msg);

    public class TAPriceAPIWrapper
    {
        private readonly HashSet<int> subscriptions = new HashSet<int>();
        private string login;
        private int accountId;

        public event PriceUpdateHandler OnPriceUpdate = delegate { };
        public event SessionDisconnectedHandler OnSessionDisconnected = delegate { };

        /// <summary>
        /// A second login of the same user ends the earlier session, which raises
        /// OnSessionDisconnected.
        /// </summary>
        public enumErrors Login(string login, string password, enumAPIMode mode, string account, int accountId)
        {
            var error = Broker.CheckLogin(login, password, account, accountId);
            if (error != enumErrors.OK)
            {
                return error;
            }

            var earlier = Broker.PriceSessions.FirstOrDefault(session => session.login == login);
            if (earlier != null)
            {
                earlier.Logoff();
                earlier.OnSessionDisconnected(earlier, "User " + login + " logged in from another session");
            }

            this.login = login;
            this.accountId = accountId;
            Broker.PriceSessions.Add(this);
            return enumErrors.OK;
        }

        public void Logoff()
        {
            Broker.PriceSessions.Remove(this);
            subscriptions.Clear();
        }

        public int GetAccountID()
        {
            return accountId;
        }

        public WireContractWrapper GetContract(int contractId)
        {
            return Broker.Contracts.FirstOrDefault(contract => contract.id == contractId);
        }

        /// <summary>
        /// With sendSnapshot the current book and last trade come at once; else only on the next trade.
        /// </summary>
        public enumErrors SubscribePriceStream(string symbol, bool sendSnapshot)
        {
            var contract = Broker.Contracts.FirstOrDefault(c => c.name == symbol);
            if (contract == null)
            {
                return enumErrors.UnknownContract;
            }

            subscriptions.Add(contract.id);
            if (sendSnapshot)
            {
                Send(contract);
            }
            return enumErrors.OK;
        }

        public void UnSubscribePriceStream(string symbol)
        {
            subscriptions.RemoveWhere(contractId => GetContract(contractId).name == symbol);
        }

        public string GetErrorString(enumErrors errorCode)
        {
            return Broker.ErrorText(errorCode);
        }

        internal void Send(WireContractWrapper contract)
        {
            if (subscriptions.Contains(contract.id))
            {
                OnPriceUpdate(this, new WirePriceWrapper(contract, Broker.Books[contract.id]));
            }
        }
    }
}
