/*
 * Adds a MongoDB id and a claim list to the BaseFIPolicy fields, and converts stored records to
 * plain BaseFIPolicy objects for output. The instance ToOutput copies the common policy fields,
 * the pol_asst coverage and location fields, and pol_claim_paid into a new base object. The static
 * overload applies it across a list in order.
 */
using System;
using System.Collections.Generic;
using PELVIZO.Models.Life;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using Newtonsoft.Json;
using OICGW_CONF;

namespace PELVIZO.GWModels.NonLife
{
    public class FIPolicy : BaseFIPolicy, IDisposable
    {
        /// <summary>
        /// MongoDB document key; declared only here, so ToOutput output has no id.
        /// </summary>
        public ObjectId Id { get; set; }
        /// <summary>
        /// Not copied by ToOutput, so claims never appear in the returned base object.
        /// </summary>
        public List<NonLifeClaim> NonLifeClaim { get; set; }
        /// <summary>
        /// Returns a new BaseFIPolicy rather than this, so serializers see only base-type members.
        /// A field added to BaseFIPolicy needs its own assignment here, or it is output at its
        /// default.
        /// </summary>
        public BaseFIPolicy ToOutput()
        {
            BaseFIPolicy objReturn = new BaseFIPolicy();
            objReturn.pol_comp_id = pol_comp_id;
            objReturn.pol_type = pol_type;
            objReturn.pol_subtype = pol_subtype;
            objReturn.pol_id = pol_id;
            objReturn.cust_nat_id = cust_nat_id;
            objReturn.pol_name = pol_name;
            objReturn.pol_name_oic = pol_name_oic;
            objReturn.pol_start_date = pol_start_date;
            objReturn.pol_end_date = pol_end_date;
            objReturn.pol_beneficiary1 = pol_beneficiary1;
            objReturn.pol_beneficiary2 = pol_beneficiary2;
            objReturn.pol_beneficiary_other = pol_beneficiary_other;
            objReturn.pol_daily_amount = pol_daily_amount;
            objReturn.pol_claim_document = pol_claim_document;
            objReturn.pol_payment_term = pol_payment_term;
            objReturn.pol_payment_amount = pol_payment_amount;
            objReturn.pol_info_url = pol_info_url;
            objReturn.pol_claim_url = pol_claim_url;
            objReturn.pol_status_active = pol_status_active;
            objReturn.pol_asst_cov_name = pol_asst_cov_name;
            objReturn.pol_asst_cov_amount = pol_asst_cov_amount;
            objReturn.pol_asst_cov_third_party = pol_asst_cov_third_party;
            objReturn.pol_asst_cov_sum_insured = pol_asst_cov_sum_insured;
            objReturn.pol_asst_cov_burglary = pol_asst_cov_burglary;
            objReturn.pol_asst_cov_business_interruption = pol_asst_cov_business_interruption;
            // The address is copied as separate parts: the full text, then sub-district, district
            // and province, each assigned on its own.
            objReturn.pol_asst_fulladdress = pol_asst_fulladdress;
            objReturn.pol_asst_sub_district = pol_asst_sub_district;
            objReturn.pol_asst_district = pol_asst_district;
            objReturn.pol_asst_province = pol_asst_province;
            objReturn.pol_asst_detail = pol_asst_detail;
            // The one claim figure carried over for this policy type.
            objReturn.pol_claim_paid = pol_claim_paid;
            return objReturn;
        }
        /// <summary>
        /// One result per input, same order. An empty list returns empty; a null list or a null
        /// element throws NullReferenceException.
        /// </summary>
        public static List<BaseFIPolicy> ToOutput(List<FIPolicy> lstObj)
        {
            List<BaseFIPolicy> x = new List<BaseFIPolicy>();
            foreach (var ls in lstObj)
            {
                x.Add(ls.ToOutput());
            }
            return x;
        }
        /// <summary>
        /// Empty body: disposing releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
