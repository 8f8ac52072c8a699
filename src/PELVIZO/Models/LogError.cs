/*
 * Error log record with the inherited MongoDB Id, holding LogID, ProcessID, code, detail and
 * method strings.
 */
namespace PELVIZO.Models
{
   public class LogError : BaseModel
    {
        public string LogID { get; set; }

        public string ProcessID { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorDetail { get; set; }

        public string ErrorMethod { get; set; }
    }
}
