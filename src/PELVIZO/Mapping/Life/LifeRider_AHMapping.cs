/*
 * Tells CsvHelper how to fill each LifeRider_AH property from the CSV column with the same header
 * name, so the column order in the file does not matter. The two rider dates are parsed as
 * Thai-culture, day-first timestamps. Every money or coverage column is read as raw text and
 * turned into a decimal by Utility.ConvertToDecimal. All remaining columns use CsvHelper's default
 * conversion for the property's type.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using System.Globalization;

namespace PELVIZO.Mapping.Life
{
    public class LifeRider_AHMapping : ClassMap<LifeRider_AH>
    {
        public LifeRider_AHMapping()
        {
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.rid_type).Name("rid_type");
            Map(m => m.rid_subtype).Name("rid_subtype");
            Map(m => m.rid_name).Name("rid_name");
            Map(m => m.rid_name_oic).Name("rid_name_oic");
            // The th-TH culture uses the Thai Buddhist calendar, so yyyy is read as a Buddhist Era
            // year: "15/06/2566 08:30:00" becomes 15 June 2023, 08:30. The text must match the
            // format exactly, including the time part, or the value is rejected.
            Map(m => m.rid_start_date).Name("rid_start_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            // AssumeUniversal treats the zone-less text as UTC. Without AdjustToUniversal, the
            // parsed value is shifted to the host's local time, so the stored clock time depends
            // on the server's time zone.
            Map(m => m.rid_end_date).Name("rid_end_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.rid_beneficiary1).Name("rid_beneficiary1");
            Map(m => m.rid_beneficiary2).Name("rid_beneficiary2");
            Map(m => m.rid_beneficiary_other).Name("rid_beneficiary_other");
            // ConvertUsing replaces CsvHelper's own conversion for this property. The lambda
            // fetches the raw string by the header name passed to GetField, not the one given to
            // Name, so both strings must be changed together when a column is renamed.
            Map(m => m.rid_daily_amount).Name("rid_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_daily_amount")));
            Map(m => m.rid_claim_document).Name("rid_claim_document");
            Map(m => m.rid_payment_term).Name("rid_payment_term");
            Map(m => m.rid_payment_amount).Name("rid_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_payment_amount")));
            Map(m => m.rid_status_active).Name("rid_status_active");
            // Each inpatient and outpatient limit below repeats its header string inside the
            // lambda, so a typo there reads another column even when Name is right.
            Map(m => m.rid_heal_cov_ipd_per_year).Name("rid_heal_cov_ipd_per_year").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_per_year")));
            Map(m => m.rid_heal_cov_ipd_per_time).Name("rid_heal_cov_ipd_per_time").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_per_time")));
            Map(m => m.rid_heal_cov_ipd_room).Name("rid_heal_cov_ipd_room").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_room")));
            Map(m => m.rid_heal_cov_ipd_medicine).Name("rid_heal_cov_ipd_medicine").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_medicine")));
            Map(m => m.rid_heal_cov_ipd_doctor).Name("rid_heal_cov_ipd_doctor").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_doctor")));
            Map(m => m.rid_heal_cov_ipd_surgery_admit).Name("rid_heal_cov_ipd_surgery_admit").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_surgery_admit")));
            Map(m => m.rid_heal_cov_ipd_surgery_non_admit).Name("rid_heal_cov_ipd_surgery_non_admit").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_ipd_surgery_non_admit")));
            Map(m => m.rid_heal_cov_opd).Name("rid_heal_cov_opd").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd")));
            Map(m => m.rid_heal_cov_opd_dental).Name("rid_heal_cov_opd_dental").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_dental")));
            Map(m => m.rid_heal_cov_opd_maternity).Name("rid_heal_cov_opd_maternity").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_maternity")));
            Map(m => m.rid_heal_cov_opd_accident).Name("rid_heal_cov_opd_accident").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_accident")));
            Map(m => m.rid_heal_cov_opd_follow_up).Name("rid_heal_cov_opd_follow_up").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_follow_up")));
            Map(m => m.rid_heal_cov_opd_dialysis).Name("rid_heal_cov_opd_dialysis").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_dialysis")));
            Map(m => m.rid_heal_cov_opd_radiation_cancer).Name("rid_heal_cov_opd_radiation_cancer").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_radiation_cancer")));
            Map(m => m.rid_heal_cov_opd_chemotherapy).Name("rid_heal_cov_opd_chemotherapy").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_chemotherapy")));
            Map(m => m.rid_heal_cov_opd_ambulance).Name("rid_heal_cov_opd_ambulance").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_ambulance")));
            Map(m => m.rid_heal_cov_opd_minorsurgery).Name("rid_heal_cov_opd_minorsurgery").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_heal_cov_opd_minorsurgery")));
            // No converter here: the text goes through the default conversion for the property's
            // type.
            Map(m => m.rid_heal_detail).Name("rid_heal_detail");
        }
    }
}
