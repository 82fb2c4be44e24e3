/*
 * Smooths a stream of numbers: each add moves the value a fixed fraction of the way toward the new
 * sample.
 */
namespace Mars.quariVia.Ps.Camera.Sys
{
    /// <summary>
    /// Exponential moving average over about <c>length</c> values.
    /// </summary>
    public class EMA
    {
        private readonly double alpha;
        private double val;

        public double Val
        {
            get { return val; }
        }

        public EMA(int length, double initial)
        {
            // Length 9 gives alpha 0.2, so adding 20 to a value of 10 yields 12.
            alpha = 2.0 / (length + 1);
            val = initial;
        }

        public void add(double x)
        {
            val += alpha * (x - val);
        }
    }
}
