/*
 * A timer that reports whether strictly more than a set number of seconds has passed since its
 * start time; Reset moves the start to the time passed in.
 */
using System;

namespace LD38
{
    public class Cooldown
    {
        TimeSpan started;
        float duration;
        
        public Cooldown(TimeSpan currentTime, float seconds)
        {
            started = currentTime;
            duration = seconds;
        }
        
        public void Reset(TimeSpan currentTime)
        {
            started = currentTime;
        }
        
        public bool HasTicked(TimeSpan currentTime)
        {
            return currentTime.Subtract(started).TotalSeconds > duration;
        }
    }
}
