/*
 * AHPolicy is a stored health policy record. It adds a MongoDB ObjectId and a list of non-life
 * claims to the policy fields it inherits from BaseAHPolicy. ToOutput builds a new BaseAHPolicy
 * and copies the policy fields into it, so the result carries neither Id nor NonLifeClaim when
 * serialized. The static overload does the same for a whole list. BaseAHPolicy holds the fields as
 * strings and decimals; its two dates are stored through the MongoDB driver as Local kind and
 * written to JSON by CustomDateTimeConverter.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using OICGW_CONF;
using PELVIZO.Models;
using System;
using System.Collections.Generic;

namespace PELVIZO.GWModels.Life
{
    public class AHPolicy : BaseAHPolicy, IDisposable
    {
        public AHPolicy() : base()
        {
        }

        /// <summary>
        /// Id is declared here rather than inherited from BaseModel, and ToOutput does not copy it,
        /// so the MongoDB key stays on the stored record.
        /// </summary>
        public ObjectId Id { get; set; }

        /// <summary>
        /// ToOutput does not copy this list, and it stays null unless a caller or the deserializer
        /// fills it.
        /// </summary>
        public List<GWModels.NonLife.NonLifeClaim> NonLifeClaim { get; set; }

        /// <summary>
        /// Each property declared on BaseAHPolicy is assigned one by one. A property added to
        /// BaseAHPolicy must also be added to this initializer, or the output keeps that property's
        /// default (null, 0 or DateTime.MinValue).
        /// </summary>
        public BaseAHPolicy ToOutput()
        {
            return new BaseAHPolicy()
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
                pol_heal_cov_ipd_per_year = this.pol_heal_cov_ipd_per_year,
                pol_heal_cov_ipd_per_time = this.pol_heal_cov_ipd_per_time,
                pol_heal_cov_ipd_room = this.pol_heal_cov_ipd_room,
                pol_heal_cov_ipd_medicine = this.pol_heal_cov_ipd_medicine,
                pol_heal_cov_ipd_doctor = this.pol_heal_cov_ipd_doctor,
                pol_heal_cov_ipd_surgery_admit = this.pol_heal_cov_ipd_surgery_admit,
                pol_heal_cov_ipd_surgery_non_admit = this.pol_heal_cov_ipd_surgery_non_admit,
                pol_heal_cov_opd = this.pol_heal_cov_opd,
                pol_heal_cov_opd_dental = this.pol_heal_cov_opd_dental,
                pol_heal_cov_opd_maternity = this.pol_heal_cov_opd_maternity,
                pol_heal_cov_opd_accident = this.pol_heal_cov_opd_accident,
                pol_heal_cov_opd_follow_up = this.pol_heal_cov_opd_follow_up,
                pol_heal_cov_opd_dialysis = this.pol_heal_cov_opd_dialysis,
                pol_heal_cov_opd_radiation_cancer = this.pol_heal_cov_opd_radiation_cancer,
                pol_heal_cov_opd_chemotherapy = this.pol_heal_cov_opd_chemotherapy,
                pol_heal_cov_opd_ambulance = this.pol_heal_cov_opd_ambulance,
                pol_heal_cov_opd_minor_surgery = this.pol_heal_cov_opd_minor_surgery,
                pol_heal_detail = this.pol_heal_detail,
                pol_claim_paid = this.pol_claim_paid
            };

        }

        /// <summary>
        /// Returns a new list in the same order as lstObj, with one converted entry per item. An
        /// empty list gives an empty list; a null list, or a null item, throws a
        /// NullReferenceException.
        /// </summary>
        public static List<BaseAHPolicy> ToOutput(List<AHPolicy> lstObj)
        {
            List<BaseAHPolicy> lstResp = new List<BaseAHPolicy>();
            foreach (var item in lstObj)
            {
                lstResp.Add(item.ToOutput());
            }

            return lstResp;
        }
        /// <summary>
        /// AHPolicy holds no resources, so there is nothing to release; a using block around it
        /// only satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {

        }
    }

    /// <summary>
    /// This is the return type of ToOutput, and it has no Id, so an object of exactly this type
    /// serializes without the MongoDB key.
    /// </summary>
    public class BaseAHPolicy
    {
        public BaseAHPolicy()
        {
        }

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        /// <summary>
        /// Local kind makes the MongoDB driver store the value as UTC and convert it back to local
        /// time on read; the JSON text format comes from CustomDateTimeConverter.
        /// </summary>
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime pol_start_date { get; set; }
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime pol_end_date { get; set; }
        public string pol_beneficiary1 { get; set; }
        public string pol_beneficiary2 { get; set; }
        public string pol_beneficiary_other { get; set; }
        /// <summary>
        /// Decimal amounts are value types, so an absent amount reads as 0, not null, and cannot be
        /// told apart from a real zero.
        /// </summary>
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }
        public decimal pol_heal_cov_ipd_per_year { get; set; }
        public decimal pol_heal_cov_ipd_per_time { get; set; }
        public decimal pol_heal_cov_ipd_room { get; set; }
        public decimal pol_heal_cov_ipd_medicine { get; set; }
        public decimal pol_heal_cov_ipd_doctor { get; set; }
        public decimal pol_heal_cov_ipd_surgery_admit { get; set; }
        public decimal pol_heal_cov_ipd_surgery_non_admit { get; set; }
        public decimal pol_heal_cov_opd { get; set; }
        public decimal pol_heal_cov_opd_dental { get; set; }
        public decimal pol_heal_cov_opd_maternity { get; set; }
        public decimal pol_heal_cov_opd_accident { get; set; }
        public decimal pol_heal_cov_opd_follow_up { get; set; }
        public decimal pol_heal_cov_opd_dialysis { get; set; }
        public decimal pol_heal_cov_opd_radiation_cancer { get; set; }
        public decimal pol_heal_cov_opd_chemotherapy { get; set; }
        public decimal pol_heal_cov_opd_ambulance { get; set; }
        public decimal pol_heal_cov_opd_minor_surgery { get; set; }
        public string pol_heal_detail { get; set; }
        public decimal pol_claim_paid { get; set; }

    }

}
