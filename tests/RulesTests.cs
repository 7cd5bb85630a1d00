/*
 * Tests the plug-in's helper rules directly, without a session or host: the mapping of order
 * events to states, price conversion between broker and host formats, rounding to ticks, and the
 * validity check on connection settings.
 */
using System;
using InteractiveData.eSignalDesktop.Trading;
using TAWireTypesCPPWrapper;
using Transact.CommonEnums;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;
using Xunit;

namespace TransactPlugin.Tests
{
    public class RulesTests
    {
        [Fact]
        public void OrderEventsMapToStates()
        {
            var partlyFilled = new WireOrderWrapper { remainingQuantity = 1 };
            var filled = new WireOrderWrapper { remainingQuantity = 0 };
            // For Executed, the state follows the remaining quantity; Rejected is a valid state
            // for a new order but throws for an existing one.
            Assert.Equal(OrderState.Active, enumsOrderEvent.OrderEvent_Executed.OrderStateForExistingOrder(partlyFilled));
            Assert.Equal(OrderState.Completed, enumsOrderEvent.OrderEvent_Executed.OrderStateForNewOrder(filled));
            Assert.Equal(OrderState.Rejected, enumsOrderEvent.OrderEvent_Rejected.OrderStateForNewOrder(filled));
            Assert.Throws<ArgumentOutOfRangeException>(() => enumsOrderEvent.OrderEvent_Rejected.OrderStateForExistingOrder(filled));
            Assert.Equal(StateReason.LastOperationFail, enumsOrderEvent.OrderEvent_Rejected.ToStateReason());
        }

        [Fact]
        public void OnlyThe2_56FormatIsScaledAndPricesRoundToTheNearestTick()
        {
            // Only the 2_56 format scales by 100, so 1.2345 becomes 123.45 and converts back;
            // Decimal4 passes the price through unchanged, and a null price stays null.
            Assert.Equal(123.45, 1.2345.TransactPriceToEsignalPrice(enumPriceFormatCode.PriceFormatCode_2_56), 9);
            Assert.Equal(1.2345, ((double?)123.45).EsignalPriceToTransactPrice(enumPriceFormatCode.PriceFormatCode_2_56).Value, 9);
            Assert.Equal(123.45, 123.45.TransactPriceToEsignalPrice(enumPriceFormatCode.Decimal4));
            Assert.Null(((double?)null).EsignalPriceToTransactPrice(enumPriceFormatCode.PriceFormatCode_2_56));

            var contract = new Contract { TickSize = 0.25 };
            // 100.3 / 0.25 = 401.2 rounds to 401 ticks, while 100.125 / 0.25 = 400.5 goes to the
            // even count, 400; a null price counts as 0 ticks.
            Assert.Equal(401, ((double?)100.3).PriceToTicks(contract));
            Assert.Equal(400, ((double?)100.125).PriceToTicks(contract));
            Assert.Equal(0, ((double?)null).PriceToTicks(contract));
        }

        [Fact]
        public void SettingsAreValidOnlyWithLoginPasswordAccountAndAccountId()
        {
            Assert.True(Session.Settings("ann").IsValid());
            var settings = Session.Settings("ann");
            // A login of a single space is still accepted, but an empty password, a null account
            // or a zero account id each make the settings not valid.
            settings.Login = " ";
            Assert.True(settings.IsValid());
            settings.Password = "";
            Assert.False(settings.IsValid());
            settings = Session.Settings("ann");
            settings.Account = null;
            Assert.False(settings.IsValid());
            settings = Session.Settings("ann");
            settings.AccountId = 0;
            Assert.False(settings.IsValid());
        }
    }
}
