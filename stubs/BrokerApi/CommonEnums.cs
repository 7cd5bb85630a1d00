// Replacement for the broker's API: the shared enums of its wrappers.
namespace Transact.CommonEnums
{
    public enum enumErrors
    {
        OK,
        UnknownLogin,
        WrongPassword,
        AccountNotAllowed,
        NotLoggedIn,
        UnknownContract,
        InvalidQuantity,
        UnknownOrder,
        OrderNotLive,
    }

    public enum enumAPIMode { Production, Simulation }

    public enum enumOrderTypes { OrderType_Market, OrderType_Limit, OrderType_Stop, OrderType_StopLimit }

    public enum enumOrderRestrictions { OrderRestriction_None, OrderRestriction_FillOrKill, OrderRestriction_ImmediateOrCancel }

    public enum enumsOrderEvent
    {
        OrderEvent_OrderPassed,
        OrderEvent_ModifPassed,
        OrderEvent_Cancelled,
        OrderEvent_Executed,
        OrderEvent_Rejected,
        OrderState_Changed,
        OrderState_NotifyUsers,
    }

    public enum enumPriceFormatCode
    {
        Decimal2, Decimal3, Decimal3A, Decimal3B, Decimal3C, Decimal4, Decimal5, Decimal5A, Decimal5B, Decimal5C,
        Decimal5D, Decimal6, Decimal6B, Decimal7, Decimal8, Decimal9, Decimal10, DecimalA, DecimalB,
        DecimalBRD1, DecimalBRD2, DecimalBRD3, DecimalBRD4, DecimalC, DecimalC1, DecimalC2, DecimalC3, DecimalC3B,
        DecimalC4, DecimalC5, DecimalD, DecimalD3p, DecimalD5, DecimalD57, DecimalD6, DecimalD7, DecimalD8,
        DecimalD9, DecimalD10, DecimalD12, DecimalDD2, DecimalDD3a, DecimalDD4, DecimalDD5, DecimalDD6,
        DecimalDD8, DecimalDD8a, DecimalDDG1, DecimalDDG1b, DecimalDDG1c, DecimalDDG2, DecimalDDG2A,
        DecimalDDG2B, DecimalDDG3, DecimalDDG4, DecimalDDG5, DecimalDDG5A, DecimalDDG5B, DecimalN10,
        DecimalN11, DecimalN20, DecimalN3R, DecimalN4R, DecimalNotional, PriceFormatCode_2_56,
    }
}
