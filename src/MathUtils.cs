/*
 * Geometry on a circular axis of length max: a range test that allows a range to cross the wrap
 * point, and the shortest distance between two points, optionally signed. Also holds a shared
 * Random.
 */
using System;

namespace LD38
{
    public class MathUtils
    {
        public static Random random = new Random();

        public static bool InWrappedRange(float start, float end, float max, float check)
        {
            while (start < 0)
                start += max;

            while (end < 0)
                end += max;

            while (check < 0)
                check += max;

            start %= max;
            end %= max;
            check %= max;

            // inside
            if (start < end)
                return (start <= check && check < end);

            // outside
            else
                return check < end || check >= start;
        }

        public static float GetWrappedDistance(float a, float b, float max, bool signed = false)
        {
            while (a < 0)
                a += max;

            while (b < 0)
                b += max;

            a %= max;
            b %= max;

            
            float diff;
            // The smaller value is raised by max until the gap is at most max/2. With a=100,
            // b=4900 and max=5000, diff is 4800 and then -200.
            do
            {
                diff = b - a;

                if (a < b)
                    a += max;
                else
                    b += max;
            }
            while (Math.Abs(diff) > max / 2);
            

            if (!signed)
                return Math.Abs(diff);
            return diff;
        }
    }
}
