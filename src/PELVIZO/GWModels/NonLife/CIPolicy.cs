/*
 * Holds the record shapes for several non-life policy families. Each Base*Policy class repeats the
 * same block of common policy fields, then adds its own coverage amounts and claim figures. None
 * of these base classes inherit from each other, so a change to the common fields has to be made
 * in every one of them. CIPolicy is the stored form of BaseCIPolicy: it adds a MongoDB ObjectId
 * and a list of NonLifeClaim entries, and ToOutput copies only the base fields back out. Every
 * DateTime goes through CustomDateTimeConverter for JSON and is read back from BSON as local time.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using PELVIZO.Models;
using OICGW_CONF;
using System;
using System.Collections.Generic;

namespace PELVIZO.GWModels.NonLife
{
    /// <summary>
    /// The discriminator string is what the MongoDB driver writes and matches when it records this
    /// class's type in a document. Changing it stops existing stored claims from resolving to this
    /// class, even if the class name stays the same.
    /// </summary>
    [BsonDiscriminator("NonLifeClaim")]
    public class NonLifeClaim : BaseModel,IDisposable
    {
        //ReqResGW
        public string pol_id { get; set; }
        /// <summary>
        /// Nothing in this type computes or checks pol_claim_paid against the detail amounts below.
        /// It is stored as given, so it need not equal the sum of death, medical expense, personal
        /// accident and property.
        /// </summary>
        public decimal pol_claim_paid { get; set; }

        /////  Detail
        public decimal pol_claim_death { get; set; }
        public decimal pol_claim_medical_expense { get; set; }
        public decimal pol_claim_personal_accident { get; set; }
        public decimal pol_claim_property { get; set; }
        /// <summary>
        /// accident_date is a non-nullable DateTime, so a claim without a date carries
        /// DateTime.MinValue instead of null. BSON stores dates as UTC, and Kind = Local makes the
        /// driver convert to local time on read, so the value seen after a round trip depends on
        /// the server's time zone.
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime accident_date { get; set; }
        /// <summary>
        /// Dispose releases nothing. A using block around a claim only limits its scope.
        /// </summary>
        public void Dispose()
        {
        }
    }
    /// <summary>
    /// Plain output shape: the common policy fields plus the pol_critical_illness_* amounts and
    /// detail. CIPolicy derives from it, and CIPolicy.ToOutput builds a new instance of exactly
    /// this type.
    /// </summary>
    public class BaseCIPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        /// <summary>
        /// Start and end dates use the same JSON converter and local-time BSON handling as every
        /// other date here. Nothing checks that pol_start_date comes before pol_end_date.
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        /// <summary>
        /// Decimal amounts default to 0 when absent from the input, so a stored 0 cannot be told
        /// apart from a missing value.
        /// </summary>
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        /// <summary>
        /// pol_status_active is a free string, not a bool, so any text is accepted as a status.
        /// </summary>
        public string pol_status_active { get; set; }

        /// <summary>
        /// The amounts from here down are specific to this family and have no counterpart in the
        /// other base shapes.
        /// </summary>
        public decimal pol_critical_illness_cov_death { get; set; }
        public decimal pol_critical_illness_cov_coma { get; set; }
        public decimal pol_critical_illness_cov_lumpsum { get; set; }
        public decimal pol_critical_illness_cov_medical_expense { get; set; }
        public string pol_critical_illness_detail { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// Same common fields, followed by the pol_asst_* coverage amounts and location text. No
    /// storage class or ToOutput mapping for this shape appears here.
    /// </summary>
    public class BaseFIPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }

        public string pol_asst_cov_name { get; set; }
        public decimal pol_asst_cov_amount { get; set; }
        public decimal pol_asst_cov_third_party { get; set; }
        public decimal pol_asst_cov_sum_insured { get; set; }
        public decimal pol_asst_cov_burglary { get; set; }
        public decimal pol_asst_cov_business_interruption { get; set; }
        public string pol_asst_fulladdress { get; set; }
        public string pol_asst_sub_district { get; set; }
        public string pol_asst_district { get; set; }
        public string pol_asst_province { get; set; }
        public string pol_asst_detail { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// Same common fields, plus pol_compulsory_* vehicle identifiers and a death / medical expense
    /// claim breakdown alongside pol_claim_paid.
    /// </summary>
    public class BaseMCPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }


        public string pol_compulsory_plateno { get; set; }
        public string pol_compulsory_province { get; set; }
        public string pol_compulsory_type { get; set; }
        public string pol_compulsory_chassisno { get; set; }
        public decimal pol_claim_death { get; set; }
        public decimal pol_claim_medical_expense { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// The only field beyond the common block is the free-text pol_other_detail, next to
    /// pol_claim_paid.
    /// </summary>
    public class BaseMIPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }

        public string pol_other_detail { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// Same common fields, plus pol_voluntary_* vehicle, driver and coverage values. Unlike the
    /// other base shapes it has no pol_claim_paid; claims appear only as the four pol_claim_*
    /// amounts at the end.
    /// </summary>
    public class BaseMVPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }

        public string pol_voluntary_plateno { get; set; }
        public string pol_voluntary_province { get; set; }
        public string pol_voluntary_type { get; set; }
        public string pol_voluntary_chassisno { get; set; }
        public string pol_voluntary_driver1 { get; set; }
        public string pol_voluntary_driver2 { get; set; }
        public decimal pol_voluntary_cov_property_damage { get; set; }
        public decimal pol_voluntary_cov_personal_accident { get; set; }
        public decimal pol_voluntary_cov_medical_expense { get; set; }
        public decimal pol_voluntary_cov_third_person { get; set; }
        public decimal pol_voluntary_cov_bail_bond { get; set; }
        public string pol_voluntary_detail { get; set; }
        public decimal pol_claim_death { get; set; }
        public decimal pol_claim_medical_expense { get; set; }
        public decimal pol_claim_personal_accident { get; set; }
        public decimal pol_claim_property { get; set; }
    }
    /// <summary>
    /// Same common fields, plus pol_acc_* coverage amounts and detail text, then pol_claim_paid.
    /// </summary>
    public class BasePAPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }

        public decimal pol_acc_cov_medical_expense { get; set; }
        public decimal pol_acc_cov_death { get; set; }
        public decimal pol_acc_cov_dismemberment { get; set; }
        public decimal pol_acc_cov_permanent_disability { get; set; }
        public string pol_acc_detail { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// Same common fields, plus seven pol_trav_* coverage amounts and detail text, then
    /// pol_claim_paid.
    /// </summary>
    public class BaseTAPolicy
    {
        //ReqResGW

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_start_date { get; set; }
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }

        public decimal pol_trav_cov_personal_accident { get; set; }
        public decimal pol_trav_cov_medical_expense { get; set; }
        public decimal pol_trav_cov_property { get; set; }
        public decimal pol_trav_cov_flight_delay { get; set; }
        public decimal pol_trav_cov_flight_cancel { get; set; }
        public decimal pol_trav_cov_baggage_delay { get; set; }
        public decimal pol_trav_cov_evacuation { get; set; }
        public string pol_trav_detail { get; set; }
        public decimal pol_claim_paid { get; set; }
    }
    /// <summary>
    /// CIPolicy is the stored form of BaseCIPolicy: it extends the base fields with a document Id
    /// and the attached claims.
    /// </summary>
    public class CIPolicy : BaseCIPolicy, IDisposable
    {
        /// <summary>
        /// The constructor sets nothing. Id stays ObjectId.Empty and NonLifeClaim stays null, so
        /// callers must assign a list before adding claims to it.
        /// </summary>
        public CIPolicy()
        {
        }
        /// <summary>
        /// Under the MongoDB driver's naming convention, a property called Id maps to the
        /// document's _id.
        /// </summary>
        public ObjectId Id { get; set; }
        /// <summary>
        /// The property shares its name with the NonLifeClaim type. The list travels with the
        /// stored policy but is not carried into ToOutput's result.
        /// </summary>
        public List<NonLifeClaim> NonLifeClaim { get; set; }
        /// <summary>
        /// ToOutput builds a fresh BaseCIPolicy and copies each base field across one by one.
        /// Because the result's runtime type is BaseCIPolicy, a serializer sees neither Id nor the
        /// claim list; returning this instead would expose both. A field added to BaseCIPolicy but
        /// not listed here comes out as its default, such as null or 0.
        /// </summary>
        public BaseCIPolicy ToOutput()
        {
            return new BaseCIPolicy()
            {
                pol_comp_id = this.pol_comp_id,
                pol_type = this.pol_type,
                pol_subtype = this.pol_subtype,
                pol_id = this.pol_id,
                cust_nat_id = this.cust_nat_id,
                pol_name = this.pol_name,
                pol_name_oic = this.pol_name_oic,
                pol_start_date = this.pol_start_date,
                pol_end_date = this.pol_end_date,
                pol_beneficiary1 = this.pol_beneficiary1,
                pol_beneficiary2 = this.pol_beneficiary2,
                pol_beneficiary_other = this.pol_beneficiary_other,
                pol_daily_amount = this.pol_daily_amount,
                pol_claim_document = this.pol_claim_document,
                pol_payment_term = this.pol_payment_term,
                pol_payment_amount = this.pol_payment_amount,
                pol_info_url = this.pol_info_url,
                pol_claim_url = this.pol_claim_url,
                pol_status_active = this.pol_status_active,
                pol_critical_illness_cov_death = this.pol_critical_illness_cov_death,
                pol_critical_illness_cov_coma = this.pol_critical_illness_cov_coma,
                pol_critical_illness_cov_lumpsum = this.pol_critical_illness_cov_lumpsum,
                pol_critical_illness_cov_medical_expense = this.pol_critical_illness_cov_medical_expense,
                pol_critical_illness_detail = this.pol_critical_illness_detail,
                pol_claim_paid = this.pol_claim_paid,
            };
        }
        /// <summary>
        /// Maps each stored policy through the instance ToOutput, keeping the input order. For
        /// example, three policies yield three base objects in the same positions. An empty list
        /// gives an empty list, while a null list or a null element throws NullReferenceException.
        /// </summary>
        public static List<BaseCIPolicy> ToOutput(List<CIPolicy> lstObj)
        {
            List<BaseCIPolicy> rsRe = new List<BaseCIPolicy>();
            foreach (CIPolicy rs in lstObj)
            {
                rsRe.Add(rs.ToOutput());
            }
            return rsRe;
        }
        /// <summary>
        /// Dispose releases nothing; it only allows the type to appear in using blocks.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
