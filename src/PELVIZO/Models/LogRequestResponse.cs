/*
 * Stores one logged request and its response as strings, together with host, context and status
 * code.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace PELVIZO.Models
{
    public class LogRequestResponse : BaseModel
    {
        public string LogID { get; set; }
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime RequestTime { get; set; }
        public string Context { get; set; }
        public string RequestHost { get; set; }
        public string Request { get; set; }
        /// <summary>
        /// The status code is kept as a string, not a number.
        /// </summary>
        public string statusCode { get; set; }
        public string Response { get; set; }
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime ResponseTime { get; set; }

    }
}
