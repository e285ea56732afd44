/*
 * Derives a key from a serial number: the fractional part of SerialNumber × (√5−1)/2, scaled by
 * MaxValue and rounded down.
 */
using System;

namespace QuadaLio
{
    class BoardAccessKeyGenerator
    {
        public static UInt32 GenerateAllAccessKey(UInt32 SerialNumber, UInt32 MaxValue)
        {
            double tempFib;
            double fib = (Math.Sqrt(5) - 1) / 2;

            tempFib = SerialNumber * fib;

            tempFib = tempFib - Math.Floor(tempFib);

            return (UInt32)Math.Floor(MaxValue * tempFib);

        }
    }
}
