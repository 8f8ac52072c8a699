/*
 * Adds a MongoDB id and a list of claims to the BaseLifePolicy fields, and turns stored records
 * into plain BaseLifePolicy objects for output. The instance ToOutput copies field by field into a
 * new base object. The static overload maps a whole list through it, keeping the order.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using PELVIZO.Models.Life;
using System;
using System.Collections.Generic;

namespace PELVIZO.GWModels.Life
{
    public class LifePolicy : BaseLifePolicy, IDisposable
    {
        public LifePolicy()
        {
        }

        /// <summary>
        /// ObjectId is the MongoDB document key; it is declared only on this class, so it is absent
        /// from what ToOutput returns.
        /// </summary>
        public ObjectId Id { get; set; }

        /// <summary>
        /// Claims attached to the policy. ToOutput does not assign this list, so output objects
        /// carry no claims.
        /// </summary>
        public List<LifeClaim> LifeClaim { get; set; }

        /// <summary>
        /// Building a new BaseLifePolicy rather than returning this means serializers see only the
        /// base type's members. Any field added to BaseLifePolicy needs its own line here, or it
        /// comes out at its default.
        /// </summary>
        public BaseLifePolicy ToOutput()
        {
            BaseLifePolicy objReturn = new BaseLifePolicy();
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
            objReturn.pol_life_cov_sum_insured = pol_life_cov_sum_insured;
            objReturn.pol_life_cov_death = pol_life_cov_death;
            objReturn.pol_life_cov_temp_disablement = pol_life_cov_temp_disablement;
            objReturn.pol_life_cov_disablement = pol_life_cov_disablement;
            objReturn.pol_life_cov_maturity_benefit = pol_life_cov_maturity_benefit;
            objReturn.pol_life_cov_survival_benefit_min = pol_life_cov_survival_benefit_min;
            objReturn.pol_life_cov_survival_benefit_max = pol_life_cov_survival_benefit_max;
            objReturn.pol_life_cov_survival_benefit_frequency = pol_life_cov_survival_benefit_frequency;
            objReturn.pol_life_cov_lossorgan_min = pol_life_cov_lossorgan_min;
            objReturn.pol_life_cov_lossorgan_max = pol_life_cov_lossorgan_max;
            objReturn.pol_life_detail = pol_life_detail;
            objReturn.pol_claim_death = pol_claim_death;
            objReturn.pol_claim_disablement = pol_claim_disablement;
            objReturn.pol_claim_medical_expense = pol_claim_medical_expense;
            objReturn.pol_claim_daily_amount = pol_claim_daily_amount;
            objReturn.pol_claim_personal_accident = pol_claim_personal_accident;
            // The four rider members are assigned directly; the riders' own ToOutput methods are
            // not called here.
            objReturn.LifeRider_AH = LifeRider_AH;
            objReturn.LifeRider_CI = LifeRider_CI;
            objReturn.LifeRider_MI = LifeRider_MI;
            objReturn.LifeRider_PA = LifeRider_PA;

            return objReturn;
        }

        /// <summary>
        /// One result per input, in input order. An empty list gives an empty list; a null list or
        /// a null element throws NullReferenceException.
        /// </summary>
        public static List<BaseLifePolicy> ToOutput(List<LifePolicy> lstObj)
        {
            List<BaseLifePolicy> x = new List<BaseLifePolicy>();
            foreach (var ls in lstObj)
            {
                x.Add(ls.ToOutput());
            }
            return x;
        }

        /// <summary>
        /// Empty body: disposing releases nothing, so a using block around an instance does no
        /// cleanup.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
