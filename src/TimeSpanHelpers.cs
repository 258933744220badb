/*
 * Formats clock times and durations as zero-padded, colon-separated strings.
 */
using System;

public class TimeSpanHelpers {
    public TimeSpanHelpers() {}

    public static string FormatHHDDSS( DateTime time ) {
        // Midnight hours show as 24, e.g. 00:05 becomes "24:05"; only hours and minutes are
        // printed.
        if (time.Hour == 0) {
            return String.Format( "{0}:{1}", 24, DoubleDigit( time.Minute ) );
        } else {
            return String.Format( "{0}:{1}", DoubleDigit( time.Hour ), DoubleDigit( time.Minute ) );
        }
    }

    public static string FormatHHDDSS( TimeSpan timeSpan ) {
        // Days fold into hours. Under one hour gives MM:SS, otherwise HH:MM:SS, e.g. 1 day 2:03:04
        // gives "26:03:04".
        if (timeSpan.Hours + timeSpan.Days * 24 <= 0) {
            return String.Format( "{0}:{1}", DoubleDigit( timeSpan.Minutes ), DoubleDigit( timeSpan.Seconds ) );
        } else {
            return String.Format( "{0}:{1}:{2}", DoubleDigit( timeSpan.Hours + timeSpan.Days * 24 ), DoubleDigit( timeSpan.Minutes ), DoubleDigit( timeSpan.Seconds ) );
        }
    }

    public static string FormatMMSS( TimeSpan timeSpan) {
        // Hours and days are dropped, so 1:02:03 gives "02:03".
        return String.Format( "{0}:{1}", DoubleDigit( timeSpan.Minutes ), DoubleDigit( timeSpan.Seconds ) );
    }

    private static string DoubleDigit( int v) {
        if (v < 10) {
            return String.Format( "0{0}", v );
        } else {
            return v.ToString();
        }
    }
}
