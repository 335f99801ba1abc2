/*
 * Translates an order status into the SMS template type and into the contact-log message type,
 * each through a fixed lookup table. Both methods throw InvalidOperationException for any status
 * missing from their table instead of returning a default.
 */
using System;
using System.Collections.Generic;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;

public static class OrderStatusToSMSExtentions
{
    /// <summary>
    /// OnHold shares SMSType.Ordered with ToOrder, so both use the same template. AwaitingPayment,
    /// Collected and Overdue have no entry here, so ToSMSType throws for them.
    /// </summary>
    private static readonly Dictionary<OrderStatus, SMSType> StatusToSMSTypeMap = new()
    {
        { OrderStatus.NewRequest, SMSType.Requested },
        { OrderStatus.ToOrder, SMSType.Ordered },
        { OrderStatus.ToReceive, SMSType.Received },
        { OrderStatus.ToCollect, SMSType.Collected },
        { OrderStatus.OnHold, SMSType.Ordered }
    };

    /// <summary>
    /// Covers every status that StatusToSMSTypeMap covers, plus AwaitingPayment, Collected and Overdue, so
    /// contact logging works for statuses that cannot be texted.
    /// </summary>
    private static readonly Dictionary<OrderStatus, ContactLogMessageType> StatusToContactLogMessageTypeMap = new()
    {
        { OrderStatus.NewRequest, ContactLogMessageType.Request },
        { OrderStatus.ToOrder, ContactLogMessageType.Order },
        { OrderStatus.ToReceive, ContactLogMessageType.Receive },
        { OrderStatus.ToCollect, ContactLogMessageType.Collect },
        { OrderStatus.OnHold, ContactLogMessageType.OnHold },
        { OrderStatus.AwaitingPayment, ContactLogMessageType.AwaitingPayment },
        { OrderStatus.Collected, ContactLogMessageType.Collected },
        { OrderStatus.Overdue, ContactLogMessageType.Overdue }
    };

    /// <summary>
    /// For example, ToOrder gives SMSType.Ordered and ToCollect gives SMSType.Collected.
    /// </summary>
    public static SMSType ToSMSType(this OrderStatus source)
    {
        if (StatusToSMSTypeMap.TryGetValue(source, out var target))
            return target;

        throw new InvalidOperationException($"No mapping defined for OrderStatus '{source}' to SMSType.");
    }

    /// <summary>
    /// For example, Overdue gives ContactLogMessageType.Overdue. Statuses missing from the
    /// contact-log table throw.
    /// </summary>
    public static ContactLogMessageType ToContactLogMessageType(this OrderStatus enumValue)
    {
        if (StatusToContactLogMessageTypeMap.TryGetValue(enumValue, out var messageType))
            return messageType;

        throw new InvalidOperationException($"No mapping defined for OrderStatus '{enumValue}' to SMSType.");
    }
}
