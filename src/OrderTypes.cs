/*
 * Declares the four standard order types the plug-in supports, as declarations for the host and as
 * order types for placing orders.
 */
using InteractiveData.eSignalDesktop.Trading;

namespace TransactPlugin
{
    internal static class OrderTypes
    {
        public static readonly OrderTypeDeclaration[] SupportedOrderTypes =
        {
            new OrderTypeDeclaration(StandardOrderType.Market),
            new OrderTypeDeclaration(StandardOrderType.Limit),
            new OrderTypeDeclaration(StandardOrderType.Stop),
            new OrderTypeDeclaration(StandardOrderType.StopLimit),
        };

        /// <summary>
        /// Kept in the same order as SupportedOrderTypes, so index i names the same type in both
        /// arrays.
        /// </summary>
        public static readonly OrderType[] OrderTypesForPlacingOrder =
        {
            new OrderType(StandardOrderType.Market),
            new OrderType(StandardOrderType.Limit),
            new OrderType(StandardOrderType.Stop),
            new OrderType(StandardOrderType.StopLimit),
        };
    }
}
