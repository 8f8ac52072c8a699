/*
 * Activity log record keyed by the inherited MongoDB Id, holding process, activity code, detail
 * and status strings.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace PELVIZO.Models
{
    public class LogActivity: BaseModel
    {
        public string LogID
        {
            get; set;
        }
        public string ProcessID { get; set; }
        public string ActivityCode { get; set; }
        public string ActivityDetail { get; set; }
        public string ActivityStatus { get; set; }
        public string isMainProcess { get; set; }
        /// <summary>
        /// Stored as UTC and converted back to local time on read.
        /// </summary>
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime CreateDate { get; set; }
    }
}
