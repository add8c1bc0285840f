/*
 * Flag set of analytics destinations; the values are powers of two so they combine, and All equals
 * 7.
 */
using System;

namespace H.Common.Analytics
{
    [Flags]
    public enum AnalyticsTarget
    {
        HBI = 1,
        Firebase = 2,
        AppsFlyer = 4,
        All = HBI | Firebase | AppsFlyer
    }
}
