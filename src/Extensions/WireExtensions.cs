/*
 * Converts the broker's wire wrappers into the plug-in's own types. Each contract wrapper becomes
 * a Contract with its fields copied one to one. An execution becomes ExecutionData with these
 * changes: its numeric ids become invariant-culture strings, its side comes from the buy flag, and
 * its price is converted out of the contract's ticks.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using TAWireTypesCPPWrapper;
using TransactPlugin.Infrastructure;

namespace TransactPlugin.Extensions
{
    internal static class WireExtensions
    {
        public static Contract[] ToContracts(this IEnumerable<WireContractWrapper> contracts)
        {
            // ToArray runs the projection at once, so the wrappers are read during this call
            // rather than later.
            return contracts.Select(contract => new Contract
                {
                    Symbol = contract.name,
                    Root = contract.root,
                    ContractMonth = contract.month,
                    ContractYear = contract.year,
                    TickSize = contract.tickSize,
                    PointValue = contract.pointValue,
                    PriceFormat = contract.priceFormat,
                    Id = contract.id,
                }).ToArray();
        }

        /// <summary>
        /// The price is in the host's scale.
        /// </summary>
        public static ExecutionData ToExecution(this WireExecutionWrapper execution)
        {
            // The price takes two steps, both using the execution's own contract. First the tick
            // count becomes a decimal price through the contract. Then it is rescaled by the
            // contract's price format.
            return new ExecutionData
                {
                    Id = execution.executionID.ToString(CultureInfo.InvariantCulture),
                    OrderId = execution.orderID.ToString(CultureInfo.InvariantCulture),
                    Symbol = execution.Contract.name,
                    Action = execution.buy ? OrderAction.Buy : OrderAction.Sell,
                    Quantity = execution.quantity,
                    Price = execution.Contract.TicksToDecimal(execution.price).TransactPriceToEsignalPrice(execution.Contract.priceFormat),
                    Time = execution.time,
                };
        }
    }
}
