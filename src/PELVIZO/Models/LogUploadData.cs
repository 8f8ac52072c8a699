/*
 * Upload log record with the inherited MongoDB Id. It tracks type, result, count and status for
 * one process.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace PELVIZO.Models
{
    public class LogUploadData: BaseModel
    {
        public string LogID { get; set; }

        public string ProcessID
        {
            get;
            set;
        }

        public string UploadType { get; set; }

        public string UploadResult { get; set; }

        /// <summary>
        /// The count is a string, so it is not checked as numeric here.
        /// </summary>
        public string UploadDataCount { get; set; }

        public string UploadStatus { get; set; }

        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime CreateDate { get; set; }
    }
}
