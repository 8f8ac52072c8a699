/*
 * Adds a MongoDB id and a claim list to the BaseMIPolicy fields, and converts records to plain
 * BaseMIPolicy objects. The instance ToOutput copies the common policy fields, pol_other_detail
 * and pol_claim_paid; the static overload maps a list through it in order.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using PELVIZO.Models.Life;
using System;
using System.Collections.Generic;

namespace PELVIZO.GWModels.NonLife
{
    public class MIPolicy : BaseMIPolicy, IDisposable
    {
        public ObjectId Id { get; set; }
        /// <summary>
        /// Claims are not copied by ToOutput, so they and Id are absent from output.
        /// </summary>
        public List<NonLifeClaim> NonLifeClaim { get; set; }
        /// <summary>
        /// Returns a new base object so that only BaseMIPolicy members reach the caller; new base
        /// fields need a line here.
        /// </summary>
        public BaseMIPolicy ToOutput()
        {
            BaseMIPolicy objReturn = new BaseMIPolicy();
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
            objReturn.pol_other_detail = pol_other_detail;
            objReturn.pol_claim_paid = pol_claim_paid;
            return objReturn;
        }
        /// <summary>
        /// Same count and order as the input. An empty list gives an empty result; a null list or
        /// null element throws NullReferenceException.
        /// </summary>
        public static List<BaseMIPolicy> ToOutput(List<MIPolicy> lstObj)
        {
            List<BaseMIPolicy> x = new List<BaseMIPolicy>();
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
