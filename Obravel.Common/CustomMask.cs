namespace Obravel.Common {
    //Custom mask are actual bits, like one byte number (from 0 to 255) as a true, false array
    //This stuffs have a tendency of being messy tho'
    public static class CustomMask {
        public static int SetBit(int value, int bitIndex) {
            // Shift counts wrap at 32, so bitIndex 32 acts as bit 0. Example: SetBit(5, 1) returns
            // 7.
            int bitMask = 1 << bitIndex;
            return value | bitMask;
        }

        public static bool BitIsSet(long value, int bitIndex) {
            // The long literal lets bits 32 to 63 be tested.
            var bitMask = 1L << bitIndex;
            return (value & bitMask) != 0;
        }

        public static bool BitIsSet(int value, int bitIndex) {
            int bitMask = 1 << bitIndex;
            return (value & bitMask) != 0;
        }
    }
}
