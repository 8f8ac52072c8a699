/*
 * Input with thaiid, asset, plate and name fields, plus an occurrence date range.
 */
namespace PELVIZO.Models
{
    public class AccidentInput
    {
        public string thaiid { get; set; }
        public string assetname { get; set; }
        public string province { get; set; }
        public string thfirstname { get; set; }
        public string thlastname { get; set; }
        public string plateno { get; set; }
        /// <summary>
        /// Both ends of the range are strings, so no date format is checked here.
        /// </summary>
        public string occurrencedatestart { get; set; }

        public string occurrencedateend { get; set; }
    }
}
