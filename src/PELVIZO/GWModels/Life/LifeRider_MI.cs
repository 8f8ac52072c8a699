/*
 * Models a rider attached to a life policy through pol_id. It carries only the common rider fields
 * plus one free-text rid_other_detail, with no coverage amounts. ToOutput returns a new instance
 * with each declared property copied.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using OICGW_CONF;
using PELVIZO.Models;

namespace PELVIZO.GWModels.Life
{
    public class LifeRider_MI : BaseModel, IDisposable
    {
        public string pol_id { get; set; }

        public string rid_type { get; set; }

        public string rid_subtype { get; set; }

        public string rid_name { get; set; }

        public string rid_name_oic { get; set; }

        /// <summary>
        /// MongoDB keeps these dates as UTC and converts them to local time on read;
        /// CustomDateTimeConverter handles the JSON side.
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime rid_start_date { get; set; }

        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime rid_end_date { get; set; }

        public string rid_beneficiary1 { get; set; }

        public string rid_beneficiary2 { get; set; }

        public string rid_beneficiary_other { get; set; }

        public decimal rid_daily_amount { get; set; }

        public string rid_claim_document { get; set; }

        public string rid_payment_term { get; set; }

        public decimal rid_payment_amount { get; set; }

        public string rid_status_active { get; set; }

        /// <summary>
        /// The only rider-specific field; any structured detail has to live inside this string.
        /// </summary>
        public string rid_other_detail { get; set; }

        /// <summary>
        /// Empty body: disposing releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// Copies the sixteen declared properties into a new instance; inherited BaseModel members
        /// are not assigned.
        /// </summary>
        public LifeRider_MI ToOutput()
        {
            LifeRider_MI objReturn = new LifeRider_MI();
            objReturn.pol_id = pol_id;

            objReturn.rid_type = rid_type;

            objReturn.rid_subtype = rid_subtype;

            objReturn.rid_name = rid_name;

            objReturn.rid_name_oic = rid_name_oic;

            objReturn.rid_start_date = rid_start_date;

            objReturn.rid_end_date = rid_end_date;

            objReturn.rid_beneficiary1 = rid_beneficiary1;

            objReturn.rid_beneficiary2 = rid_beneficiary2;

            objReturn.rid_beneficiary_other = rid_beneficiary_other;

            objReturn.rid_daily_amount = rid_daily_amount;

            objReturn.rid_claim_document = rid_claim_document;

            objReturn.rid_payment_term = rid_payment_term;

            objReturn.rid_payment_amount = rid_payment_amount;

            objReturn.rid_status_active = rid_status_active;

            objReturn.rid_other_detail = rid_other_detail;

            return objReturn;
        }
    }
}
