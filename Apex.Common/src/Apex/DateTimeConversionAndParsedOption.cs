/*
 * Converts between DateTime and a pair of unsigned counts (days since 1 January 1600 and seconds
 * since midnight), and splits command-line style arguments into a prefixed option and the data
 * after its first colon. The two classes share no state.
 */
namespace Apex {
    using System;

    using Apex.Collections;

    public class DateTimeConversion {
        /// <summary>
        /// ToDateTime(1, 3661) gives 2 January 1600 01:01:01; a Time of 86400 or more rolls over
        /// into later days.
        /// </summary>
        public static DateTime ToDateTime(uint Date, uint Time) {
            DateTime retval = new DateTime(1600, 1, 1);
            retval = retval.AddDays(Date);
            retval = retval.AddSeconds(Time);
            return retval;
        }

        /// <summary>
        /// Only whole days and whole clock seconds are kept, so milliseconds are lost; a date
        /// before 1600 gives negative days, and Convert.ToUInt32 throws OverflowException.
        /// </summary>
        public static void ToInt(DateTime DateTimeToConvert, out uint Date, out uint Time) {
            TimeSpan s = DateTimeToConvert - new DateTime(1600, 1, 1);
            Date = Convert.ToUInt32(s.Days);
            Time = Convert.ToUInt32(DateTimeToConvert.Hour * 3600 + DateTimeToConvert.Minute * 60 + DateTimeToConvert.Second);
        }
    }

    public class ParsedOption {
   
        public readonly  string Option;
        public readonly string OptionData;
        public readonly char SingleLetterOption;
        public readonly bool HasOptionData;

        /// <summary>
        /// Parses a string such as /b:123:name into option and option data
        /// </summary>
        public ParsedOption(string arg) {
            // The option prefix ('/' or '-') is the first character; then find the first ':'
            int idx = arg.IndexOfAny(new char[] { '/', '-' }, 0, Math.Min(1, arg.Length));
            // An empty or unprefixed argument leaves Option null and HasOptionData false, and
            // keeps the whole text as OptionData.
            if (idx == -1) {
                OptionData = arg;
                return;
            }

            // A lone prefix ("-" or "/") has no letter
            if (arg.Length > idx + 1)
                SingleLetterOption = arg[idx + 1];

            // "/b:123:name" gives Option "/b", OptionData "123:name" and SingleLetterOption 'b';
            // later colons stay in the data.
            int colonIndex = arg.IndexOf(':');
            if (colonIndex != -1) {
                HasOptionData = true;
                Option = arg.Substring(0, colonIndex);
                OptionData = arg.Substring(colonIndex + 1);
            }else {
                Option = arg;
            }
        }

	
    }
}
