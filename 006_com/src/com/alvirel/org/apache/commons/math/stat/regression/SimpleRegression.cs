/*
 * Keeps no state: addData and clear do nothing, getRSquare and getSlope return 0.0 and getN
 * returns 0 whatever data was added.
 */
namespace com.alvirel.org.apache.commons.math.stat.regression
{
    internal class SimpleRegression
    {
        public void addData(double x, double y)
        {
        }

        public double getRSquare()
        {
            return 0.0;
        }

        public double getSlope()
        {
            return 0.0;
        }

        public long getN()
        {
            return 0;
        }

        public void clear()
        {
        }
    }
}
