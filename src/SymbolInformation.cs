/*
 * Answers the host's symbol subscriptions with scale data for the contracts on the connected
 * account, and maps host symbols to account symbols. The constructor attaches SendSymbolInfo to
 * the host's SymbolSubscribed event, and Dispose removes it. For a known contract, its price
 * format code selects a MinMovement and PriceScale pair from a fixed table. The point value is
 * divided by a multiplier derived from the same code. Unknown symbols are answered with an entry
 * marked invalid. Symbol matching is an exact comparison, with one retry after spaces are removed.
 */
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using Transact.CommonEnums;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    internal class SymbolInformation : System.IDisposable
    {
        /// <summary>
        /// Pairs each price format code with a MinMovement and a PriceScale. Several codes share a
        /// pair: Decimal3A and Decimal3B both give 1 and 400, and DecimalDDG5A and DecimalDDG5B
        /// both give 1 and 100000. A code missing from this table makes the lookup in
        /// SendSymbolInfo throw KeyNotFoundException.
        /// </summary>
        private static readonly System.Collections.Generic.IDictionary<enumPriceFormatCode, SymbolScaleInfo> priceFormats =
            new System.Collections.Generic.Dictionary<enumPriceFormatCode, SymbolScaleInfo>
                {
                    {enumPriceFormatCode.Decimal2, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1}},
                    {enumPriceFormatCode.Decimal3, new SymbolScaleInfo {MinMovement = 1, PriceScale = 200}},
                    {enumPriceFormatCode.Decimal3A, new SymbolScaleInfo {MinMovement = 1, PriceScale = 400}},
                    {enumPriceFormatCode.Decimal3B, new SymbolScaleInfo {MinMovement = 1, PriceScale = 400}},
                    {enumPriceFormatCode.Decimal3C, new SymbolScaleInfo {MinMovement = 1, PriceScale = 800}},
                    {enumPriceFormatCode.Decimal4, new SymbolScaleInfo {MinMovement = 1, PriceScale = 4}},
                    {enumPriceFormatCode.Decimal5, new SymbolScaleInfo {MinMovement = 1, PriceScale = 32}},
                    {enumPriceFormatCode.Decimal5A, new SymbolScaleInfo {MinMovement = 1, PriceScale = 64}},
                    {enumPriceFormatCode.Decimal5B, new SymbolScaleInfo {MinMovement = 1, PriceScale = 64}},
                    {enumPriceFormatCode.Decimal5C, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.Decimal5D, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.Decimal6, new SymbolScaleInfo {MinMovement = 1, PriceScale = 20}},
                    {enumPriceFormatCode.Decimal7, new SymbolScaleInfo {MinMovement = 1, PriceScale = 2}},
                    {enumPriceFormatCode.DecimalBRD1, new SymbolScaleInfo {MinMovement = 5, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalBRD2, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100}},
                    {enumPriceFormatCode.DecimalBRD3, new SymbolScaleInfo {MinMovement = 1, PriceScale = 10}},
                    {enumPriceFormatCode.DecimalBRD4, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalNotional, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1}},
                    {enumPriceFormatCode.DecimalN10, new SymbolScaleInfo {MinMovement = 1, PriceScale = 40}},
                    {enumPriceFormatCode.DecimalN11, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100}},
                    {enumPriceFormatCode.DecimalN20, new SymbolScaleInfo {MinMovement = 50, PriceScale = 100}},
                    {enumPriceFormatCode.DecimalN3R, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1}},
                    {enumPriceFormatCode.DecimalN4R, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100}},
                    {enumPriceFormatCode.Decimal6B, new SymbolScaleInfo {MinMovement = 5, PriceScale = 1000}},
                    {enumPriceFormatCode.Decimal8, new SymbolScaleInfo {MinMovement = 5, PriceScale = 100}},
                    {enumPriceFormatCode.Decimal9, new SymbolScaleInfo {MinMovement = 25, PriceScale = 100}},
                    {enumPriceFormatCode.Decimal10, new SymbolScaleInfo {MinMovement = 1, PriceScale = 2}},
                    {enumPriceFormatCode.DecimalA, new SymbolScaleInfo {MinMovement = 1, PriceScale = 10}},
                    {enumPriceFormatCode.DecimalB, new SymbolScaleInfo {MinMovement = 10, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalC, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100}},
                    {enumPriceFormatCode.DecimalC1, new SymbolScaleInfo {MinMovement = 1, PriceScale = 2}},
                    {enumPriceFormatCode.DecimalC2, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.DecimalC3, new SymbolScaleInfo {MinMovement = 1, PriceScale = 10}},
                    {enumPriceFormatCode.DecimalC3B, new SymbolScaleInfo {MinMovement = 2, PriceScale = 10000}},
                    {enumPriceFormatCode.DecimalC4, new SymbolScaleInfo {MinMovement = 1, PriceScale = 20000}},
                    {enumPriceFormatCode.DecimalC5, new SymbolScaleInfo {MinMovement = 25, PriceScale = 1000000}},
                    {enumPriceFormatCode.DecimalD, new SymbolScaleInfo {MinMovement = 2, PriceScale = 100000}},
                    {enumPriceFormatCode.DecimalD9, new SymbolScaleInfo {MinMovement = 1, PriceScale = 10000}},
                    {enumPriceFormatCode.DecimalD10, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalD12, new SymbolScaleInfo {MinMovement = 1, PriceScale = 4000}},
                    {enumPriceFormatCode.DecimalD3p, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.DecimalD5, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.DecimalD57, new SymbolScaleInfo {MinMovement = 25, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalD6, new SymbolScaleInfo {MinMovement = 1, PriceScale = 400}},
                    {enumPriceFormatCode.DecimalD7, new SymbolScaleInfo {MinMovement = 1, PriceScale = 2}},
                    {enumPriceFormatCode.DecimalD8, new SymbolScaleInfo {MinMovement = 1, PriceScale = 4}},
                    {enumPriceFormatCode.DecimalDD2, new SymbolScaleInfo {MinMovement = 1, PriceScale = 200}},
                    {enumPriceFormatCode.DecimalDD3a, new SymbolScaleInfo {MinMovement = 1, PriceScale = 1}},
                    {enumPriceFormatCode.DecimalDD4, new SymbolScaleInfo {MinMovement = 5, PriceScale = 10000}},
                    {enumPriceFormatCode.DecimalDD5, new SymbolScaleInfo {MinMovement = 2, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalDD6, new SymbolScaleInfo {MinMovement = 5, PriceScale = 10000}},
                    {enumPriceFormatCode.DecimalDD8, new SymbolScaleInfo {MinMovement = 1, PriceScale = 80000}},
                    {enumPriceFormatCode.DecimalDD8a, new SymbolScaleInfo {MinMovement = 1, PriceScale = 50000}},
                    {enumPriceFormatCode.DecimalDDG1, new SymbolScaleInfo {MinMovement = 1, PriceScale = 128}},
                    {enumPriceFormatCode.DecimalDDG1b, new SymbolScaleInfo {MinMovement = 1, PriceScale = 64}},
                    {enumPriceFormatCode.DecimalDDG1c, new SymbolScaleInfo {MinMovement = 1, PriceScale = 32}},
                    {enumPriceFormatCode.DecimalDDG2, new SymbolScaleInfo {MinMovement = 2, PriceScale = 8}},
                    {enumPriceFormatCode.DecimalDDG2A, new SymbolScaleInfo {MinMovement = 5, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalDDG2B, new SymbolScaleInfo {MinMovement = 5, PriceScale = 500}},
                    {enumPriceFormatCode.DecimalDDG3, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100000}},
                    {enumPriceFormatCode.DecimalDDG4, new SymbolScaleInfo {MinMovement = 5, PriceScale = 1000}},
                    {enumPriceFormatCode.DecimalDDG5, new SymbolScaleInfo {MinMovement = 2, PriceScale = 100}},
                    {enumPriceFormatCode.DecimalDDG5A, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100000}},
                    {enumPriceFormatCode.DecimalDDG5B, new SymbolScaleInfo {MinMovement = 1, PriceScale = 100000}}
                };
        /// <summary>
        /// Raises SymbolSubscribed and receives the resulting SymbolData.
        /// </summary>
        private readonly IPluginHost pluginHost;
        /// <summary>
        /// Supplies AvailableContracts for both the scale lookup and the symbol mapping.
        /// </summary>
        private readonly ConnectedAccount connectedAccount;

        public SymbolInformation(IPluginHost pluginHost, ConnectedAccount connectedAccount)
        {
            this.pluginHost = pluginHost;
            this.connectedAccount = connectedAccount;

            // From here on, every symbol the host subscribes triggers SendSymbolInfo until Dispose
            // removes the handler.
            pluginHost.SymbolSubscribed += SendSymbolInfo;
        }

        /// <summary>
        /// Runs from the SymbolSubscribed event and can also be called directly. Each call sends
        /// exactly one SendSymbol reply for the symbol.
        /// </summary>
        public void SendSymbolInfo(string symbol)
        {
            // Takes the first contract whose Symbol equals the input under ordinal, case-sensitive
            // comparison; later contracts with the same symbol are ignored.
            var contract = connectedAccount.AvailableContracts.FirstOrDefault(c => c.Symbol == symbol);
            if (contract == null)
            {
                // Unknown symbols still get a reply, with Valid false and no scale or point value
                // set.
                pluginHost.SendSymbol(symbol, new SymbolData(symbol) {Valid = false});
                return;
            }

            var priceFormatCode = contract.PriceFormat;
            // The indexer throws for format codes that are not in the table, so the SendSymbol
            // call below is never reached for such contracts.
            var symbolScaleInfo = priceFormats[priceFormatCode];

            // MinMovement and PriceScale come from the table, and PointValue is the contract's
            // value divided by PriceMultiplier for the same code. Every valid symbol is reported
            // as a future.
            pluginHost.SendSymbol(symbol, new SymbolData(symbol)
            {
                MinMovement = symbolScaleInfo.MinMovement,
                PriceScale = symbolScaleInfo.PriceScale,
                PointValue = contract.PointValue / priceFormatCode.PriceMultiplier(),
                Valid = true,
                Type = SymbolType.Future,
            });
        }

        public void Dispose()
        {
            // Detaching stops further replies; the host and the account are otherwise left as they
            // are.
            pluginHost.SymbolSubscribed -= SendSymbolInfo;
        }

        /// <summary>
        /// Returns the input unchanged if a contract has that exact symbol. Otherwise it tries the
        /// input with all spaces removed, and failing that it returns string.Empty. For example,
        /// "AB C" matches a contract "ABC" on the second try.
        /// </summary>
        public string MapEsignalSymbolToTransactSymbol(IInputSymbol symbol)
        {
            if (IsTransactSymbol(symbol.Symbol))
                return symbol.Symbol;

            // Only the space character is removed; tabs and other whitespace stay in place.
            var noSpaceSymbol = symbol.Symbol.Replace(" ", "");
            if (IsTransactSymbol(noSpaceSymbol))
                return noSpaceSymbol;

            // No match is signalled by an empty string rather than null, so callers test for
            // empty.
            return string.Empty;
        }

        private bool IsTransactSymbol(string symbol)
        {
            // Scans all available contracts on each call, using exact ordinal comparison.
            return connectedAccount.AvailableContracts.Any(contract => contract.Symbol == symbol);
        }

        /// <summary>
        /// Value pair stored in the price format table; each lookup returns a copy.
        /// </summary>
        private struct SymbolScaleInfo
        {
            public int MinMovement;
            public int PriceScale;
        }
    }
}
