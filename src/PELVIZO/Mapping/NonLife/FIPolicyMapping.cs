/*
 * Maps CSV rows onto FIPolicy for CsvHelper. It has the same common policy columns, date parsing
 * and decimal handling as the other policy maps, plus pol_asst_ columns. Five of those are amounts
 * converted by Utility.ConvertToDecimal, and the address and detail columns are mapped without a
 * custom converter.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.NonLife;
using System.Globalization;

namespace PELVIZO.Mapping.NonLife
{
    public class FIPolicyMapping : ClassMap<FIPolicy>
    {
        public FIPolicyMapping()
        {
            Map(m => m.pol_comp_id).Name("pol_comp_id");
            Map(m => m.pol_type).Name("pol_type");
            Map(m => m.pol_subtype).Name("pol_subtype");
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.cust_nat_id).Name("cust_nat_id");
            Map(m => m.pol_name).Name("pol_name");
            Map(m => m.pol_name_oic).Name("pol_name_oic");
            // Dates must match dd/MM/yyyy HH:mm:ss exactly under th-TH, whose default calendar is
            // Thai Buddhist, so a year field of 2600 is stored as Gregorian 2057. AssumeUniversal
            // reads the clock time as UTC and returns it converted to local time.
            Map(m => m.pol_start_date).Name("pol_start_date").TypeConverterOption
                                .CultureInfo(new CultureInfo("th-TH")).TypeConverterOption
                                .Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption
                                .DateTimeStyles(DateTimeStyles.AssumeUniversal);

            // Same options as pol_start_date; changing one without the other would read the two
            // ends of a policy differently.
            Map(m => m.pol_end_date).Name("pol_end_date").TypeConverterOption
                                .CultureInfo(new CultureInfo("th-TH")).TypeConverterOption
                                .Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption
                                .DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.pol_beneficiary1).Name("pol_beneficiary1");
            Map(m => m.pol_beneficiary2).Name("pol_beneficiary2");
            Map(m => m.pol_beneficiary_other).Name("pol_beneficiary_other");
            // With ConvertUsing, the column actually read is the one named in GetField, not the
            // one given to Name, so a header rename must update both strings.
            Map(m => m.pol_daily_amount).Name("pol_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_daily_amount")));

            Map(m => m.pol_claim_document).Name("pol_claim_document");
            Map(m => m.pol_payment_term).Name("pol_payment_term");
            Map(m => m.pol_payment_amount).Name("pol_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_payment_amount")));
            Map(m => m.pol_info_url).Name("pol_info_url");
            Map(m => m.pol_claim_url).Name("pol_claim_url");
            Map(m => m.pol_status_active).Name("pol_status_active");

            // From here to pol_asst_detail, the amounts use the decimal helper and the rest keep
            // CsvHelper's default mapping.
            Map(m => m.pol_asst_cov_name).Name("pol_asst_cov_name");
            Map(m => m.pol_asst_cov_amount).Name("pol_asst_cov_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_asst_cov_amount")));
            Map(m => m.pol_asst_cov_third_party).Name("pol_asst_cov_third_party").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_asst_cov_third_party")));
            Map(m => m.pol_asst_cov_sum_insured).Name("pol_asst_cov_sum_insured").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_asst_cov_sum_insured")));
            Map(m => m.pol_asst_cov_burglary).Name("pol_asst_cov_burglary").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_asst_cov_burglary")));
            Map(m => m.pol_asst_cov_business_interruption).Name("pol_asst_cov_business_interruption").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_asst_cov_business_interruption")));
            // Address parts are mapped separately from pol_asst_fulladdress, so each comes from
            // its own column.
            Map(m => m.pol_asst_fulladdress).Name("pol_asst_fulladdress");
            Map(m => m.pol_asst_sub_district).Name("pol_asst_sub_district");
            Map(m => m.pol_asst_district).Name("pol_asst_district");
            Map(m => m.pol_asst_province).Name("pol_asst_province");
            Map(m => m.pol_asst_detail).Name("pol_asst_detail");
            // Converted by the same decimal helper as the other amount columns.
            Map(m => m.pol_claim_paid).Name("pol_claim_paid").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_paid")));


        }
    }
}
