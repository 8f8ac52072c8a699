/*
 * Maps life personal-accident rider CSV rows onto LifeRider_PA, binding each member to a header of
 * the same name. Text columns are taken as read and amounts go through Utility.ConvertToDecimal.
 * The start and end dates use the same Thai-culture format as the claim maps.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using System.Globalization;

namespace PELVIZO.Mapping.Life
{
    public class LifeRider_PAMapping : ClassMap<LifeRider_PA>
    {
        public LifeRider_PAMapping()
        {
            // Members without a converter get CsvHelper's default conversion for the member's
            // type.
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.rid_type).Name("rid_type");
            Map(m => m.rid_subtype).Name("rid_subtype");
            Map(m => m.rid_name).Name("rid_name");
            Map(m => m.rid_name_oic).Name("rid_name_oic");
            // The text must match dd/MM/yyyy HH:mm:ss exactly with a Buddhist-era year, for
            // example "01/01/2564 00:00:00" for 1 January 2021 UTC; any other layout fails the
            // conversion.
            Map(m => m.rid_start_date).Name("rid_start_date").TypeConverterOption.CultureInfo(new CultureInfo("th-TH")).TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.rid_end_date).Name("rid_end_date").TypeConverterOption.CultureInfo(new CultureInfo("th-TH")).TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.rid_beneficiary1).Name("rid_beneficiary1");
            Map(m => m.rid_beneficiary2).Name("rid_beneficiary2");
            Map(m => m.rid_beneficiary_other).Name("rid_beneficiary_other");
            // Each ConvertUsing reads its own column by name through GetField, so the Name call
            // alone does not set the source column.
            Map(m => m.rid_daily_amount).Name("rid_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_daily_amount")));
            Map(m => m.rid_claim_document).Name("rid_claim_document");
            Map(m => m.rid_payment_term).Name("rid_payment_term");
            Map(m => m.rid_payment_amount).Name("rid_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_payment_amount")));
            Map(m => m.rid_status_active).Name("rid_status_active");
            Map(m => m.rid_acc_cov_medical_expense).Name("rid_acc_cov_medical_expense").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_acc_cov_medical_expense")));
            Map(m => m.rid_acc_cov_death).Name("rid_acc_cov_death").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_acc_cov_death")));
            Map(m => m.rid_acc_cov_dismemberment).Name("rid_acc_cov_dismemberment").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_acc_cov_dismemberment")));
            Map(m => m.rid_acc_cov_permanent_disability).Name("rid_acc_cov_permanent_disability").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_acc_cov_permanent_disability")));
            Map(m => m.rid_acc_detail).Name("rid_acc_detail");
        }
    }
}
