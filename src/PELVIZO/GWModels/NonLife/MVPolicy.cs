/*
 * Adds a MongoDB id and a claim list to the BaseMVPolicy fields, and converts records to plain
 * BaseMVPolicy objects. The instance ToOutput copies the common fields, the pol_voluntary vehicle,
 * driver and coverage fields, and four claim amounts. The static overload maps a list through it
 * in order.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using PELVIZO.Models.Life;
using System;
using System.Collections.Generic;

namespace PELVIZO.GWModels.NonLife
{
    public class MVPolicy : BaseMVPolicy, IDisposable
    {
        public ObjectId Id { get; set; }
        /// <summary>
        /// Not assigned in ToOutput, so neither claims nor Id appear in the output object.
        /// </summary>
        public List<NonLifeClaim> NonLifeClaim { get; set; }

        /// <summary>
        /// Builds a fresh base object field by field; any field missing from this list comes out at
        /// its default.
        /// </summary>
        public BaseMVPolicy ToOutput()
        {
            BaseMVPolicy objReturn = new BaseMVPolicy();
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
            // The vehicle is identified by plate number, province, type and chassis number,
            // followed by two driver fields.
            objReturn.pol_voluntary_plateno = pol_voluntary_plateno;
            objReturn.pol_voluntary_province = pol_voluntary_province;
            objReturn.pol_voluntary_type = pol_voluntary_type;
            objReturn.pol_voluntary_chassisno = pol_voluntary_chassisno;
            objReturn.pol_voluntary_driver1 = pol_voluntary_driver1;
            objReturn.pol_voluntary_driver2 = pol_voluntary_driver2;
            // Five pol_voluntary_cov amounts are copied, then the free-text detail.
            objReturn.pol_voluntary_cov_property_damage = pol_voluntary_cov_property_damage;
            objReturn.pol_voluntary_cov_personal_accident = pol_voluntary_cov_personal_accident;
            objReturn.pol_voluntary_cov_medical_expense = pol_voluntary_cov_medical_expense;
            objReturn.pol_voluntary_cov_third_person = pol_voluntary_cov_third_person;
            objReturn.pol_voluntary_cov_bail_bond = pol_voluntary_cov_bail_bond;
            objReturn.pol_voluntary_detail = pol_voluntary_detail;
            // The output carries four claim amounts by category.
            objReturn.pol_claim_death = pol_claim_death;
            objReturn.pol_claim_medical_expense = pol_claim_medical_expense;
            objReturn.pol_claim_personal_accident = pol_claim_personal_accident;
            objReturn.pol_claim_property = pol_claim_property;
            return objReturn;
        }
        /// <summary>
        /// One output per input, same order. An empty list gives an empty result; a null list or
        /// element throws NullReferenceException.
        /// </summary>
        public static List<BaseMVPolicy> ToOutput(List<MVPolicy> lstObj)
        {
            List<BaseMVPolicy> x = new List<BaseMVPolicy>();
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
