/*
 * Models one rider attached to a life policy through pol_id. It carries dates, beneficiaries and
 * payment details, plus decimal coverage amounts under the rid_heal_cov_ipd and rid_heal_cov_opd
 * prefixes. The common fields match the other rider classes; only the coverage block and the
 * detail text differ. ToOutput returns a new instance with every declared property copied one by
 * one. All of them are strings, decimals or DateTimes, so the copy and the source share nothing
 * that can be changed in place.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using OICGW_CONF;
using PELVIZO.Models;

namespace PELVIZO.GWModels.Life
{
    public class LifeRider_AH : BaseModel, IDisposable
    {
        /// <summary>
        /// pol_id links the rider to its policy by value only; nothing in this class checks that
        /// such a policy exists.
        /// </summary>
        public string pol_id { get; set; }

        public string rid_type { get; set; }

        public string rid_subtype { get; set; }

        public string rid_name { get; set; }

        public string rid_name_oic { get; set; }

        /// <summary>
        /// Both dates are stored by MongoDB as UTC and converted to the process's local time when
        /// read; their JSON form is set by CustomDateTimeConverter.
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

        /// <summary>
        /// Decimal amounts default to 0 when a document or payload omits them, so a zero cannot be
        /// told apart from a missing value.
        /// </summary>
        public decimal rid_daily_amount { get; set; }

        public string rid_claim_document { get; set; }

        public string rid_payment_term { get; set; }

        public decimal rid_payment_amount { get; set; }

        /// <summary>
        /// Held as free text; the class applies no check to its value.
        /// </summary>
        public string rid_status_active { get; set; }

        /// <summary>
        /// Seven ipd fields come first, then ten opd fields. Each one must also be assigned in
        /// ToOutput, or the copy carries 0 for it.
        /// </summary>
        public decimal rid_heal_cov_ipd_per_year { get; set; }
        public decimal rid_heal_cov_ipd_per_time { get; set; }
        public decimal rid_heal_cov_ipd_room { get; set; }
        public decimal rid_heal_cov_ipd_medicine { get; set; }
        public decimal rid_heal_cov_ipd_doctor { get; set; }
        public decimal rid_heal_cov_ipd_surgery_admit { get; set; }
        public decimal rid_heal_cov_ipd_surgery_non_admit { get; set; }
        public decimal rid_heal_cov_opd { get; set; }
        public decimal rid_heal_cov_opd_dental { get; set; }
        public decimal rid_heal_cov_opd_maternity { get; set; }
        public decimal rid_heal_cov_opd_accident { get; set; }
        public decimal rid_heal_cov_opd_follow_up { get; set; }
        public decimal rid_heal_cov_opd_dialysis { get; set; }
        public decimal rid_heal_cov_opd_radiation_cancer { get; set; }
        public decimal rid_heal_cov_opd_chemotherapy { get; set; }
        public decimal rid_heal_cov_opd_ambulance { get; set; }
        public decimal rid_heal_cov_opd_minorsurgery { get; set; }

        public string rid_heal_detail { get; set; }

        /// <summary>
        /// Empty body: disposing releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// Returns a fresh LifeRider_AH with each declared property assigned. Members inherited
        /// from BaseModel are not touched, so they keep a new instance's starting values.
        /// </summary>
        public LifeRider_AH ToOutput()
        {
            LifeRider_AH objReturn = new LifeRider_AH();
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

            // The seventeen coverage values are copied in declaration order, which makes a missing
            // line easy to spot when a field is added.
            objReturn.rid_heal_cov_ipd_per_year = rid_heal_cov_ipd_per_year;
            objReturn.rid_heal_cov_ipd_per_time = rid_heal_cov_ipd_per_time;
            objReturn.rid_heal_cov_ipd_room = rid_heal_cov_ipd_room;
            objReturn.rid_heal_cov_ipd_medicine = rid_heal_cov_ipd_medicine;
            objReturn.rid_heal_cov_ipd_doctor = rid_heal_cov_ipd_doctor;
            objReturn.rid_heal_cov_ipd_surgery_admit = rid_heal_cov_ipd_surgery_admit;
            objReturn.rid_heal_cov_ipd_surgery_non_admit = rid_heal_cov_ipd_surgery_non_admit;
            objReturn.rid_heal_cov_opd = rid_heal_cov_opd;
            objReturn.rid_heal_cov_opd_dental = rid_heal_cov_opd_dental;
            objReturn.rid_heal_cov_opd_maternity = rid_heal_cov_opd_maternity;
            objReturn.rid_heal_cov_opd_accident = rid_heal_cov_opd_accident;
            objReturn.rid_heal_cov_opd_follow_up = rid_heal_cov_opd_follow_up;
            objReturn.rid_heal_cov_opd_dialysis = rid_heal_cov_opd_dialysis;
            objReturn.rid_heal_cov_opd_radiation_cancer = rid_heal_cov_opd_radiation_cancer;
            objReturn.rid_heal_cov_opd_chemotherapy = rid_heal_cov_opd_chemotherapy;
            objReturn.rid_heal_cov_opd_ambulance = rid_heal_cov_opd_ambulance;
            objReturn.rid_heal_cov_opd_minorsurgery = rid_heal_cov_opd_minorsurgery;

            objReturn.rid_heal_detail = rid_heal_detail;

            return objReturn;
        }
    }
}
