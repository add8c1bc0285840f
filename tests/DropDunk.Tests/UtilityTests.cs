/*
 * Checks small helpers on their own: reading and writing hex colours, telling whether an object
 * has been destroyed, and turning dates into strings and back. Only the destroyed-object test
 * needs a host world, so it is the only one that calls TestWorld.Reset.
 */
using System;
using System.Globalization;
using H.Framework.Utils;
using H.Games.DropDunk.Code.Extensions;
using H.Internal.Save;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void ColorHexReadsColoursWithAndWithoutAlphaAndWritesThemBack()
        {
            // Six hex digits carry no alpha, so alpha is expected to be 1, and the 80 green byte
            // is 128, giving 128/255.
            Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), ColorHex.HexToColor("#FF8000"));
            // A 0x prefix is read as well as #, and an eighth-and-ninth digit pair becomes alpha,
            // here 128/255.
            Assert.Equal(new Color(0f, 0f, 1f, 128 / 255f), ColorHex.HexToColor("0x0000FF80"));
            // Written back, the hex always has four bytes, so a six-digit colour gains FF for full
            // alpha.
            Assert.Equal("FF8000FF", ColorHex.ColorToHex(ColorHex.HexToColor("FF8000")));
            // Empty input gives the all-zero default Color instead of throwing.
            Assert.Equal(new Color(), ColorHex.HexToColor(""));
        }

        [Fact]
        public void IsDestroyedTellsADestroyedObject()
        {
            TestWorld.Reset();
            var gameObject = new GameObject("Target");
            Assert.False(gameObject.IsDestroyed());
            UnityEngine.Object.Destroy(gameObject);
            // Destroy takes effect only once a frame has run, so IsDestroyed stays false until
            // then.
            Host.Frame();
            Assert.True(gameObject.IsDestroyed());
        }

        [Fact]
        public void DateTimeParserRoundTripsAndFallsBackToNowOnBadInput()
        {
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            Assert.Equal("03/04/2026 05:06:07", DateTimeParser.DateToString(date));
            Assert.Equal(date, DateTimeParser.StringToDate(DateTimeParser.DateToString(date)));
            // Input that cannot be parsed returns the current time, so anything within a minute of
            // now passes.
            Assert.True((DateTime.Now - DateTimeParser.StringToDate("not a date")).Duration() < TimeSpan.FromMinutes(1));

            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Thai culture uses a Buddhist-era calendar by default, so this round trip fails
                // if the parser follows the current culture's calendar.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Assert.Equal(date, DateTimeParser.StringToDate(DateTimeParser.DateToString(date)));
            }
            finally
            {
                // Restored in finally so later tests in the same process keep their own culture.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
