/*
 * Data shape for a life policy. It has the same policy header fields as BaseAHPolicy, followed by
 * life coverage amounts, claim totals and four rider lists. It holds no logic. Its dates follow
 * the same MongoDB Local-kind and CustomDateTimeConverter handling as the health policy.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using PELVIZO.Models;
using System;
using System.Collections.Generic;

namespace PELVIZO.Models.Life
{
    /// <summary>
    /// This class is not derived from BaseAHPolicy; the shared header fields are declared again
    /// here, so a change to one class does not reach the other.
    /// </summary>
    public class BaseLifePolicy
    {

        public string pol_comp_id { get; set; }
        public string pol_type { get; set; }
        public string pol_subtype { get; set; }
        public string pol_id { get; set; }
        public string cust_nat_id { get; set; }
        public string pol_name { get; set; }
        public string pol_name_oic { get; set; }
        /// <summary>
        /// The MongoDB driver stores this as UTC and converts it back to local time on read; JSON
        /// output goes through CustomDateTimeConverter.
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
        /// Every decimal defaults to 0, so a coverage or claim that was never set reads the same as
        /// a real zero.
        /// </summary>
        public decimal pol_daily_amount { get; set; }
        public string pol_claim_document { get; set; }
        public string pol_payment_term { get; set; }
        public decimal pol_payment_amount { get; set; }
        public string pol_info_url { get; set; }
        public string pol_claim_url { get; set; }
        public string pol_status_active { get; set; }
        public decimal pol_life_cov_sum_insured { get; set; }
        public decimal pol_life_cov_death { get; set; }
        public decimal pol_life_cov_temp_disablement { get; set; }
        public decimal pol_life_cov_disablement { get; set; }
        public decimal pol_life_cov_maturity_benefit { get; set; }
        /// <summary>
        /// Each min and max pair is two independent values; nothing in this class keeps min at or
        /// below max.
        /// </summary>
        public decimal pol_life_cov_survival_benefit_min { get; set; }
        public decimal pol_life_cov_survival_benefit_max { get; set; }
        public string pol_life_cov_survival_benefit_frequency { get; set; }
        public decimal pol_life_cov_lossorgan_min { get; set; }
        public decimal pol_life_cov_lossorgan_max { get; set; }
        public string pol_life_detail { get; set; }
        public decimal pol_claim_death { get; set; }
        public decimal pol_claim_disablement { get; set; }
        public decimal pol_claim_medical_expense { get; set; }
        public decimal pol_claim_daily_amount { get; set; }
        public decimal pol_claim_personal_accident { get; set; }

        /// <summary>
        /// The rider lists default to null, not empty, so code that reads them must handle a
        /// missing list.
        /// </summary>
        public List<GWModels.Life.LifeRider_AH> LifeRider_AH { get; set; }
        public List<GWModels.Life.LifeRider_CI> LifeRider_CI { get; set; }
        public List<GWModels.Life.LifeRider_MI> LifeRider_MI { get; set; }
        public List<GWModels.Life.LifeRider_PA> LifeRider_PA { get; set; }
    }
}
