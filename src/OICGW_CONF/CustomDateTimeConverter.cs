using Newtonsoft.Json.Converters;
using System.Globalization;

namespace OICGW_CONF
{
    //The project's date form, as the CSV mappings read it: Buddhist-era dd/MM/yyyy HH:mm:ss
    public class CustomDateTimeConverter : IsoDateTimeConverter
    {
        public CustomDateTimeConverter()
        {
            DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
            Culture = new CultureInfo("th-TH");
        }
    }
}
