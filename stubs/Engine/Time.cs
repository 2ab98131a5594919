// Part of the stand-in for the game's engine (see README.md): game time.

namespace Engine
{
    /// <summary>
    /// A span of game time, kept in seconds.
    /// </summary>
    public struct TTime
    {
        internal double Seconds;

        internal TTime(double seconds)
        {
            Seconds = seconds;
        }

        public int Milliseconds
        {
            get { return (int)(Seconds * 1000.0); }
        }

        public float FloatSeconds
        {
            get { return (float)Seconds; }
        }

        public static TTime FromSeconds(double seconds)
        {
            return new TTime(seconds);
        }

        public static TTime FromMilliseconds(int milliseconds)
        {
            return new TTime(milliseconds / 1000.0);
        }

        public void Clear()
        {
            Seconds = 0.0;
        }

        public void GetAsStopWatch(ref int hours, ref int minutes, ref int seconds)
        {
            int total = (int)Seconds;
            hours = total / 3600;
            minutes = (total / 60) % 60;
            seconds = total % 60;
        }

        public static TTime operator +(TTime a, TTime b)
        {
            return new TTime(a.Seconds + b.Seconds);
        }

        public static TTime operator -(TTime a, TTime b)
        {
            return new TTime(a.Seconds - b.Seconds);
        }
    }
}
