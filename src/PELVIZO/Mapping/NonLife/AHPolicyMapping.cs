/*
 * Tells CsvHelper how to build an AHPolicy from one CSV row. Every column is found by its header
 * name, so column order is free, but the header spelling must match. String columns are taken as
 * they are, and the two dates are parsed with an exact Thai-culture format. Each amount column
 * skips CsvHelper's own decimal parsing and goes through Utility.ConvertToDecimal on the raw field
 * text. Id and NonLifeClaim have no map and keep their defaults on every record.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using System.Globalization;

namespace PELVIZO.Mapping.NonLife
{
    /// <summary>
    /// Register this map with the CSV reader's context before reading AHPolicy records, so these
    /// rules replace CsvHelper's automatic mapping.
    /// </summary>
    public class AHPolicyMapping : ClassMap<AHPolicy>
    {
        public AHPolicyMapping()
        {
            Map(m => m.pol_comp_id).Name("pol_comp_id");
            Map(m => m.pol_type).Name("pol_type");
            Map(m => m.pol_subtype).Name("pol_subtype");
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.cust_nat_id).Name("cust_nat_id");
            Map(m => m.pol_name).Name("pol_name");
            Map(m => m.pol_name_oic).Name("pol_name_oic");
            // The th-TH culture uses the Thai Buddhist calendar by default, so yyyy is read as a
            // Buddhist-era year: 15/03/2567 08:00:00 becomes 15 March 2024. AssumeUniversal treats
            // the zone-less text as UTC and returns it converted to local time, so on a UTC+7 host
            // that value becomes 15:00 local. A cell that does not match the format exactly fails
            // the read.
            Map(m => m.pol_start_date).Name("pol_start_date")
                .TypeConverterOption
                .CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption
                .Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption
                .DateTimeStyles(DateTimeStyles.AssumeUniversal);
            // This uses the same culture, format and styles as pol_start_date, and the two must
            // stay in step so both dates of a policy are read alike.
            Map(m => m.pol_end_date).Name("pol_end_date")
                .TypeConverterOption
                .CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption
                .Format("dd/MM/yyyy HH:mm:ss").TypeConverterOption
                .DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.pol_beneficiary1).Name("pol_beneficiary1");
            Map(m => m.pol_beneficiary2).Name("pol_beneficiary2");
            Map(m => m.pol_beneficiary_other).Name("pol_beneficiary_other");
            // ConvertUsing replaces the conversion that Name would drive, so the value comes only
            // from the GetField call. Renaming the column means changing both strings.
            Map(m => m.pol_daily_amount).Name("pol_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_daily_amount")));
            Map(m => m.pol_claim_document).Name("pol_claim_document");
            Map(m => m.pol_payment_term).Name("pol_payment_term");
            Map(m => m.pol_payment_amount).Name("pol_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_payment_amount")));
            Map(m => m.pol_info_url).Name("pol_info_url");
            Map(m => m.pol_claim_url).Name("pol_claim_url");
            Map(m => m.pol_status_active).Name("pol_status_active");
            // Each coverage amount below follows the same pattern; what empty or non-numeric text
            // turns into is decided by Utility.ConvertToDecimal, not by CsvHelper.
            Map(m => m.pol_heal_cov_ipd_per_year).Name("pol_heal_cov_ipd_per_year").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_per_year")));
            Map(m => m.pol_heal_cov_ipd_per_time).Name("pol_heal_cov_ipd_per_time").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_per_time")));
            Map(m => m.pol_heal_cov_ipd_room).Name("pol_heal_cov_ipd_room").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_room")));
            Map(m => m.pol_heal_cov_ipd_medicine).Name("pol_heal_cov_ipd_medicine").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_medicine")));
            Map(m => m.pol_heal_cov_ipd_doctor).Name("pol_heal_cov_ipd_doctor").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_doctor")));
            Map(m => m.pol_heal_cov_ipd_surgery_admit).Name("pol_heal_cov_ipd_surgery_admit").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_surgery_admit")));
            Map(m => m.pol_heal_cov_ipd_surgery_non_admit).Name("pol_heal_cov_ipd_surgery_non_admit").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_ipd_surgery_non_admit")));
            Map(m => m.pol_heal_cov_opd).Name("pol_heal_cov_opd").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd")));
            Map(m => m.pol_heal_cov_opd_dental).Name("pol_heal_cov_opd_dental").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_dental")));
            Map(m => m.pol_heal_cov_opd_maternity).Name("pol_heal_cov_opd_maternity").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_maternity")));
            Map(m => m.pol_heal_cov_opd_accident).Name("pol_heal_cov_opd_accident").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_accident")));
            Map(m => m.pol_heal_cov_opd_follow_up).Name("pol_heal_cov_opd_follow_up").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_follow_up")));
            Map(m => m.pol_heal_cov_opd_dialysis).Name("pol_heal_cov_opd_dialysis").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_dialysis")));
            Map(m => m.pol_heal_cov_opd_radiation_cancer).Name("pol_heal_cov_opd_radiation_cancer").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_radiation_cancer")));
            Map(m => m.pol_heal_cov_opd_chemotherapy).Name("pol_heal_cov_opd_chemotherapy").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_chemotherapy")));
            Map(m => m.pol_heal_cov_opd_ambulance).Name("pol_heal_cov_opd_ambulance").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_ambulance")));
            Map(m => m.pol_heal_cov_opd_minor_surgery).Name("pol_heal_cov_opd_minor_surgery").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_heal_cov_opd_minor_surgery")));
            Map(m => m.pol_heal_detail).Name("pol_heal_detail");
            Map(m => m.pol_claim_paid).Name("pol_claim_paid").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_paid")));
        }
    }
}
