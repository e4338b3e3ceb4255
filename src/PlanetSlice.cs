/*
 * One span of the circumference, with its end precomputed and its owning building.
 */
namespace LD38
{
    public class PlanetSlice
    {
        public int Start, Length, End;
        public Building Owner;

        public PlanetSlice(int start, int length)
        {
            Start = start;
            Length = length;
            End = start + length;
        }
    }
}
