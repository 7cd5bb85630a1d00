using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    internal sealed class OrderTicketController
    {
        private readonly ConnectedAccount connectedAccount;

        public OrderTicketController(ConnectedAccount connectedAccount)
        {
            this.connectedAccount = connectedAccount;
        }

        /// <summary>
        /// The price step is the contract's tick size in the host's price scale; a symbol that is
        /// not among the account's contracts keeps the ticket's own step.
        /// </summary>
        public void UpdateControls(IOrderTicket orderTicket)
        {
            orderTicket.OrderTypes = OrderTypes.OrderTypesForPlacingOrder;

            var contract = connectedAccount.AvailableContracts.FirstOrDefault(c => c.Symbol == orderTicket.Symbol);
            if (contract != null)
            {
                orderTicket.PriceStep = contract.TickSize.TransactPriceToEsignalPrice(contract.PriceFormat);
            }
        }
    }
}
