using System.Globalization;

namespace OICGW_CONF
{
    public static class Utility
    {
        //Amount column text to decimal, 0 when blank or not a number
        public static decimal ConvertToDecimal(string value)
        {
            decimal result;
            // With the invariant culture a comma is a thousands separator, so "1,234.50" parses to
            // 1234.50.
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
    }
}
