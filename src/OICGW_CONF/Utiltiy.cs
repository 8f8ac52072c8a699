using System.Globalization;

namespace OICGW_CONF
{
    public static class Utiltiy
    {
        //Amount column text to decimal, 0 when blank or not a number
        public static decimal IsConvertToInt(string value)
        {
            decimal result;
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
    }
}
