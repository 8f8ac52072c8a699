/*
 * Maps each CSV row of travel policy data onto a TAPolicy, matching properties to columns by
 * header name. The common policy columns and their parsing are the same as in LifePolicyMapping:
 * dates use a fixed Thai-culture pattern, and amounts are read as strings and converted through
 * Utility.ConvertToDecimal. After those come the travel coverage amounts, the travel detail text
 * and a claim-paid amount.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.NonLife;
using System.Globalization;
using System.Reflection;

namespace PELVIZO.Mapping.NonLife
{
    public class TAPolicyMapping : ClassMap<TAPolicy>
    {
        public TAPolicyMapping()
        {
            Map(m => m.pol_comp_id).Name("pol_comp_id");
            Map(m => m.pol_type).Name("pol_type");
            Map(m => m.pol_subtype).Name("pol_subtype");

            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.cust_nat_id).Name("cust_nat_id");
            Map(m => m.pol_name).Name("pol_name");
            Map(m => m.pol_name_oic).Name("pol_name_oic");


            // th-TH reads the year in the Buddhist era, and the value must match the exact pattern
            // including the time part. AssumeUniversal treats the result as UTC before DateTime
            // parsing converts it to local time.
            Map(m => m.pol_start_date).Name("pol_start_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);

            // Kept identical to the start date settings so both ends of the policy period are
            // parsed the same way.
            Map(m => m.pol_end_date).Name("pol_end_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);

            Map(m => m.pol_beneficiary1).Name("pol_beneficiary1");
            Map(m => m.pol_beneficiary2).Name("pol_beneficiary2");
            Map(m => m.pol_beneficiary_other).Name("pol_beneficiary_other");
            // The custom conversion bypasses the default decimal converter. The header read inside
            // the lambda duplicates the Name argument, so a renamed column needs both strings
            // changed.
            Map(m => m.pol_daily_amount).Name("pol_daily_amount").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_daily_amount")); });
            Map(m => m.pol_claim_document).Name("pol_claim_document");
            Map(m => m.pol_payment_term).Name("pol_payment_term");
            Map(m => m.pol_payment_amount).Name("pol_payment_amount").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_payment_amount")); });
            Map(m => m.pol_info_url).Name("pol_info_url");
            Map(m => m.pol_claim_url).Name("pol_claim_url");
            Map(m => m.pol_status_active).Name("pol_status_active");
            
            // Each of the seven travel coverage columns goes through ConvertToDecimal, like the
            // common amounts above.
            Map(m => m.pol_trav_cov_personal_accident).Name("pol_trav_cov_personal_accident").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_personal_accident")); });
            Map(m => m.pol_trav_cov_medical_expense).Name("pol_trav_cov_medical_expense").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_medical_expense")); });
            Map(m => m.pol_trav_cov_property).Name("pol_trav_cov_property").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_property")); });
            Map(m => m.pol_trav_cov_flight_delay).Name("pol_trav_cov_flight_delay").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_flight_delay")); });
            Map(m => m.pol_trav_cov_flight_cancel).Name("pol_trav_cov_flight_cancel").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_flight_cancel")); });
            Map(m => m.pol_trav_cov_baggage_delay).Name("pol_trav_cov_baggage_delay").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_baggage_delay")); });
            Map(m => m.pol_trav_cov_evacuation).Name("pol_trav_cov_evacuation").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_trav_cov_evacuation")); });
            // Free text, read with the default string conversion.
            Map(m => m.pol_trav_detail).Name("pol_trav_detail");
            // Claim paid is mapped here but not in LifePolicyMapping, and it uses the same decimal
            // conversion as the other amounts.
            Map(m => m.pol_claim_paid).Name("pol_claim_paid").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_claim_paid")); });
        }
    }
}
