/*
 * Routes PH.Common ILogger calls to Utility.LogFile, logging exceptions as their ToString() text.
 */
using System;
using PH.Common;

namespace SpecialOrders_Calnetec.Classes;

internal class UtilityLogger : ILogger
{
    void ILogger.Log(string message)
    {
        Utility.LogFile(message);
    }

    void ILogger.Log(Exception ex)
    {
        Utility.LogFile(ex.ToString());
    }
}
