/*
 * Holds an array of price values for a wheel, with no renamed JSON key.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class WheelInfo
    {
        public WheelInfo()
        {

        }

        public long[] Price { get; set; }
    }

}
