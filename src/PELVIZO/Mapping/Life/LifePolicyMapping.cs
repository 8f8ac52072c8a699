/*
 * Turns each row of a life-policy CSV into a LifePolicy object with CsvHelper, binding every
 * property to the header column of the same name. The whole mapping is built once in the
 * constructor and takes effect only when registered with a CsvReader context. Text columns pass
 * through with default conversion, the two date columns are parsed with a fixed Thai-culture
 * pattern, and money-like columns are read as raw strings and handed to Utility.ConvertToDecimal.
 * Binding is by header text, so column order in the file does not matter.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using System.Globalization;

namespace PELVIZO.Mapping.Life
{
    public class LifePolicyMapping : ClassMap<LifePolicy>
    {
        public LifePolicyMapping()
        {
            // Name ties the property to a header string, so renaming a column in the input means
            // changing the string here too; CsvHelper's header validation reports a mapped header
            // that the file lacks.
            Map(m => m.pol_comp_id).Name("pol_comp_id");
            Map(m => m.pol_type).Name("pol_type");
            Map(m => m.pol_subtype).Name("pol_subtype");
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.cust_nat_id).Name("cust_nat_id");
            Map(m => m.pol_name).Name("pol_name");
            Map(m => m.pol_name_oic).Name("pol_name_oic");

            // The th-TH culture uses the Thai Buddhist calendar, so the year part is read as a
            // Buddhist-era year, 543 ahead of Gregorian. The value must match the whole
            // day/month/year hour:minute:second pattern, so a value without the time part does not
            // parse. AssumeUniversal treats the parsed time as UTC, which DateTime parsing then
            // converts to local time.
            Map(m => m.pol_start_date).Name("pol_start_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);

            // Uses the same culture, pattern and styles as pol_start_date, so both ends of the
            // policy period are read the same way and any format change must touch both.
            Map(m => m.pol_end_date).Name("pol_end_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);

            Map(m => m.pol_beneficiary1).Name("pol_beneficiary1");
            Map(m => m.pol_beneficiary2).Name("pol_beneficiary2");
            Map(m => m.pol_beneficiary_other).Name("pol_beneficiary_other");
            // ConvertUsing replaces the default converter: the lambda reads the raw field text by
            // header name and the decimal comes from Utility.ConvertToDecimal. The header string
            // inside the lambda repeats the one passed to Name, and the two must change together.
            Map(m => m.pol_daily_amount).Name("pol_daily_amount").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_daily_amount")); });
            Map(m => m.pol_claim_document).Name("pol_claim_document");
            Map(m => m.pol_payment_term).Name("pol_payment_term");
            Map(m => m.pol_payment_amount).Name("pol_payment_amount").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_payment_amount")); });
            Map(m => m.pol_info_url).Name("pol_info_url");
            Map(m => m.pol_claim_url).Name("pol_claim_url");
            Map(m => m.pol_status_active).Name("pol_status_active");


            // Every coverage amount from here down uses the same raw-string-to-ConvertToDecimal
            // pattern.
            Map(m => m.pol_life_cov_sum_insured).Name("pol_life_cov_sum_insured").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_sum_insured")); });
            Map(m => m.pol_life_cov_death).Name("pol_life_cov_death").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_death")); });
            Map(m => m.pol_life_cov_temp_disablement).Name("pol_life_cov_temp_disablement").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_temp_disablement")); });
            Map(m => m.pol_life_cov_disablement).Name("pol_life_cov_disablement").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_disablement")); });
            Map(m => m.pol_life_cov_maturity_benefit).Name("pol_life_cov_maturity_benefit").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_maturity_benefit")); });
            Map(m => m.pol_life_cov_survival_benefit_min).Name("pol_life_cov_survival_benefit_min").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_survival_benefit_min")); });
            Map(m => m.pol_life_cov_survival_benefit_max).Name("pol_life_cov_survival_benefit_max").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_survival_benefit_max")); });
            // The frequency column, unlike its neighbours, has no custom conversion and is read
            // with the property's default converter.
            Map(m => m.pol_life_cov_survival_benefit_frequency).Name("pol_life_cov_survival_benefit_frequency");
            Map(m => m.pol_life_cov_lossorgan_min).Name("pol_life_cov_lossorgan_min").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_lossorgan_min")); });
            Map(m => m.pol_life_cov_lossorgan_max).Name("pol_life_cov_lossorgan_max").ConvertUsing(x => { return Utility.ConvertToDecimal(x.GetField<string>("pol_life_cov_lossorgan_max")); });
            Map(m => m.pol_life_detail).Name("pol_life_detail");
        }
    }
}
