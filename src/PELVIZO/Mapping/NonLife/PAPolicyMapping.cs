/*
 * Maps CSV rows onto PAPolicy for CsvHelper. The shared policy columns come first, followed by
 * four pol_acc_cov_ amounts, a detail text and the paid claim total. Dates are parsed with a fixed
 * Thai-culture pattern, and each money column is read as raw text and converted by
 * Utility.ConvertToDecimal.
 */
using System.Globalization;
using CsvHelper;
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.NonLife;

namespace PELVIZO.Mapping.NonLife
{
    public class PAPolicyMapping : ClassMap<PAPolicy>
    {
        public PAPolicyMapping()
        {
            // Columns bind by header text, so their order in the file is free but their spelling
            // must match.
            Map(m => m.pol_comp_id, true).Name("pol_comp_id");
            Map(m => m.pol_type, true).Name("pol_type"); 
            Map(m => m.pol_subtype, true).Name("pol_subtype"); 
            Map(m => m.pol_id, true).Name("pol_id"); 
            Map(m => m.cust_nat_id, true).Name("cust_nat_id");
            Map(m => m.pol_name, true).Name("pol_name");
            Map(m => m.pol_name_oic, true).Name("pol_name_oic");
            // A year such as 2566 is read on the Thai Buddhist calendar and becomes 2023. Input in
            // another layout, such as 2023-06-01, does not match the exact format and fails to
            // convert.
            Map(m => m.pol_start_date, true).Name("pol_start_date").TypeConverterOption.CultureInfo(new CultureInfo("th-TH")).TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.pol_end_date, true).Name("pol_end_date").TypeConverterOption.CultureInfo(new CultureInfo("th-TH")).TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.pol_beneficiary1, true).Name("pol_beneficiary1");
            Map(m => m.pol_beneficiary2, true).Name("pol_beneficiary2");
            Map(m => m.pol_beneficiary_other, true).Name("pol_beneficiary_other");
            // Money fields bypass CsvHelper's built-in decimal parsing; the value comes from
            // Utility.ConvertToDecimal applied to the field's raw text.
            Map(m => m.pol_daily_amount, true).Name("pol_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_daily_amount")));
            Map(m => m.pol_claim_document, true).Name("pol_claim_document");
            Map(m => m.pol_payment_term, true).Name("pol_payment_term");
            Map(m => m.pol_payment_amount, true).Name("pol_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_payment_amount")));
            Map(m => m.pol_info_url, true).Name("pol_info_url");
            Map(m => m.pol_claim_url, true).Name("pol_claim_url");
            Map(m => m.pol_status_active, true).Name("pol_status_active");
            // The four pol_acc_cov_ amounts use the same conversion, and each names its header
            // twice, once in Name and once in GetField.
            Map(m => m.pol_acc_cov_medical_expense, true).Name("pol_acc_cov_medical_expense").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_acc_cov_medical_expense")));
            Map(m => m.pol_acc_cov_death, true).Name("pol_acc_cov_death").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_acc_cov_death")));
            Map(m => m.pol_acc_cov_dismemberment, true).Name("pol_acc_cov_dismemberment").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_acc_cov_dismemberment")));
            Map(m => m.pol_acc_cov_permanent_disability, true).Name("pol_acc_cov_permanent_disability").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_acc_cov_permanent_disability")));
            Map(m => m.pol_acc_detail, true).Name("pol_acc_detail");
            // pol_claim_paid is the last mapped column; when reading by header, CsvHelper ignores
            // any column in the file that this map does not name.
            Map(m => m.pol_claim_paid, true).Name("pol_claim_paid").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_paid")));
        }
    }
}
