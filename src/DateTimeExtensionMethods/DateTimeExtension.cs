/*
 * Extension that rebuilds a DateTime from its year-to-second fields, dropping milliseconds and
 * smaller ticks; the result's Kind is Unspecified.
 */
using System;
using UnityEngine;

namespace DateTimeExtensionMethods
{
    public static class DateTimeExtension
    {

        public static DateTime TrimMilliseconds(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0);
        }
    }
}
