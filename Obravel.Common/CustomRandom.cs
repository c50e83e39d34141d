using System;

namespace Obravel.Common {
    public static class CustomRandom {
        //pseudo random are based on the current time, if you need an actual random, you shouldn't use C# random
        //as it's not actually true random (and never will be)
        private static readonly Random random = new Random();

        public static int RandomRange(int min, int max) {
            // max is exclusive, so RandomRange(1, 6) returns 1 to 5, and min above max throws.
            return random.Next (min, max);
        }

        public static double RandomRange() {
            // Returns a value from 0 up to, but not including, 1.
            return random.NextDouble ();
        }
    }
}
