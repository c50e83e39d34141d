using System;

namespace Obravel.Common {
    //Custom use of Date, this class will provide all the date operation we need, it's like a custom framework
    //This way we can easily extend its behavior if we needed to and it will provide every base operation on it
    public static class CustomDate {
        public static int timeShift = 0;

        private static readonly DateTime StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);

        public static int Now {
            get { 
                // The shift is added after reading the real clock, so it moves the returned value
                // but not the clock itself.
                return SecondsSinceReferenceDate (DateTime.UtcNow) + timeShift;
            }
        }

        /// <summary>
        /// Keeps fractional seconds and ignores timeShift, so it can differ from Now by the shift.
        /// </summary>
        public static double RealNow {
            get { 
                TimeSpan elapsedTimeSinceStart = new TimeSpan (DateTime.UtcNow.Ticks - StartDateTime.Ticks);
                return elapsedTimeSinceStart.TotalSeconds;
            }
        }


        public static int BeginOfNextDay{ 
            get{ 
                // Midnight is taken in UTC, not local time, and the shift is added only
                // afterwards.
                DateTime nextDay = 
                    DateTime.UtcNow.Date//Get the date time, delete the time (goes back to the beginning of the day)
                    .AddDays(1);//Add a day to the date (goes to the beginning of next day)

                return SecondsSinceReferenceTicks(nextDay.Ticks) + timeShift;
            }
        }

        public static int BeginOfDay {
            get {
                DateTime today = 
                    DateTime.UtcNow.Date;

                return SecondsSinceReferenceTicks(today.Ticks) + timeShift;
            }
        }

        //We use int for time
        //This limits the maximum date to 2068 year
        //but has a minimum precision of second rather than ticks
        public static int SecondsSinceReferenceDate(DateTime date) {
            return SecondsSinceReferenceTicks (date.Ticks);
        }

        public static int SecondsSinceReferenceTicks(long ticks) {
            TimeSpan elapsedTimeSinceStart = new TimeSpan (ticks - StartDateTime.Ticks);
            // Truncates toward zero: one day after the reference date gives 86400, and earlier
            // dates give negative values.
            return (int)elapsedTimeSinceStart.TotalSeconds;
        }

        public static DateTime DateTimeFromSeconds(int seconds) {
            return StartDateTime.AddSeconds (seconds);
        }
    }
}
