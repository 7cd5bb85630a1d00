/*
 * Checks how the plug-in describes symbols to the host. It covers the data sent when a symbol is
 * subscribed, the mapping of typed symbols to contracts, and the lookup page that lists contracts
 * and hands back the selected one.
 */
using System.Linq;
using System.Windows.Forms;
using InteractiveData.eSignalDesktop.Trading;
using Xunit;

namespace TransactPlugin.Tests
{
    public class SymbolTests
    {
        [Fact]
        public void SymbolSubscribedSendsScaleAndPointValueOfTheContract()
        {
            using (var session = new Session())
            {
                session.Host.SubscribeSymbol("ESZ6");
                var symbol = session.Host.Last<SymbolData>();
                Assert.True(symbol.Valid);
                Assert.Equal(new[] { 1, 4 }, new[] { symbol.MinMovement, symbol.PriceScale });
                Assert.Equal(50, symbol.PointValue);
                Assert.Equal(SymbolType.Future, symbol.Type);

                // ES alone names no contract, so the symbol data sent for it is marked not valid.
                session.Host.SubscribeSymbol("ES");
                Assert.False(session.Host.Last<SymbolData>().Valid);
            }
        }

        [Fact]
        public void SymbolTypedWithSpacesMapsToTheContract()
        {
            using (var session = new Session())
            {
                // Spaces in the typed symbol are dropped before it is matched; a symbol with no
                // contract maps to the empty string.
                Assert.Equal("ESZ6", session.Plugin.MapSymbolFrom(new InputSymbol { Symbol = "ES Z6" }));
                Assert.Equal("", session.Plugin.MapSymbolFrom(new InputSymbol { Symbol = "NQ Z6" }));
            }
        }

        [Fact]
        public void LookupPageListsContractsSortedBySymbolAndAppliesOnlyASelection()
        {
            using (var session = new Session())
            using (var page = (Form)session.Plugin.CreateSymbolLookupPage())
            {
                page.Show();
                var grid = (DataGridView)page.Controls["contractsView"];
                // Rows are sorted by symbol as text, so 6EZ6 comes before the symbols that start
                // with a letter.
                Assert.Equal(new[] { "6EZ6", "ESZ6", "ZBH7" }, grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells["Symbol"].Value));

                // OnApply refuses while no row is selected; once the third row is selected, it
                // succeeds and Data becomes that row's symbol.
                grid.ClearSelection();
                Assert.False(((ISymbolLookupPage)page).OnApply());
                grid.Rows[2].Selected = true;
                Assert.True(((ISymbolLookupPage)page).OnApply());
                Assert.Equal("ZBH7", ((ISymbolLookupPage)page).Data);
            }
        }
    }
}
