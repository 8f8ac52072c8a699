/*
 * Tells CsvHelper how to fill LifeRider_MI from CSV columns matched by header name, using only the
 * shared rider columns plus a free-text detail column. The two dates are parsed from Thai Buddhist
 * Era "dd/MM/yyyy HH:mm:ss" text as UTC. The two amount columns go through
 * Utility.ConvertToDecimal.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using System.Globalization;

namespace PELVIZO.Mapping.Life
{
    public class LifeRider_MIMapping : ClassMap<LifeRider_MI>
    {
        public LifeRider_MIMapping()
        {
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.rid_type).Name("rid_type");
            Map(m => m.rid_subtype).Name("rid_subtype");
            Map(m => m.rid_name).Name("rid_name");
            Map(m => m.rid_name_oic).Name("rid_name_oic");
            // Under th-TH a year such as 2566 is Buddhist Era and becomes 2023, while a Gregorian
            // 2023 in the file would be read as 1480.
            Map(m => m.rid_start_date).Name("rid_start_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.rid_end_date).Name("rid_end_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
            Map(m => m.rid_beneficiary1).Name("rid_beneficiary1");
            Map(m => m.rid_beneficiary2).Name("rid_beneficiary2");
            Map(m => m.rid_beneficiary_other).Name("rid_beneficiary_other");
            Map(m => m.rid_daily_amount).Name("rid_daily_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_daily_amount")));
            Map(m => m.rid_claim_document).Name("rid_claim_document");
            Map(m => m.rid_payment_term).Name("rid_payment_term");
            Map(m => m.rid_payment_amount).Name("rid_payment_amount").ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("rid_payment_amount")));
            Map(m => m.rid_status_active).Name("rid_status_active");
            // Has no converter and is assigned through the default conversion for its property
            // type.
            Map(m => m.rid_other_detail).Name("rid_other_detail");
        }
    }
}
