/*
 * ErrorDetails turns itself into JSON in ToString using System.Text.Json.
 */
using System.Text.Json;

namespace PELVIZO.Models
{
    public class ErrorDetails
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public override string ToString()
        {
            // Default options keep the property names as declared, e.g.
            // {"StatusCode":404,"Message":"..."}.
            return JsonSerializer.Serialize(this);
        }
    }
}
