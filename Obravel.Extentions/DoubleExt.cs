/*
 * Rounds a float to an int: 0 for non-positive or NaN input, otherwise at least 1.
 */
namespace Obravel.Extentions
{
    using System;

    public static class DoubleExt
    {
        public static int Round(this float d)
        {
            return CustomRound(d);
        }

        private static int CustomRound(double d)
        {
            if (!(d > 0)) return 0;

            // 0.3 rounds to 0 but returns 1, and Math.Round sends 2.5 to 2.
            return Math.Max(1, (int) Math.Round(d));
        }
    }
}
