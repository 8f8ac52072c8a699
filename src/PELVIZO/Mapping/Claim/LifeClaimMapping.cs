/*
 * Defines CsvHelper maps that turn claim CSV rows into LifeClaim and NonLifeClaim objects,
 * matching columns by header name. Money columns go through Utility.ConvertToDecimal on the raw
 * field text. Accident dates are parsed with a fixed Thai-culture format.
 */
using CsvHelper.Configuration;
using OICGW_CONF;
using PELVIZO.GWModels.Life;
using PELVIZO.GWModels.NonLife;
using System.Globalization;

namespace PELVIZO.Mapping.Claim
{
    public class LifeClaimMapping : ClassMap<LifeClaim>
    {
        public LifeClaimMapping()
        {
            Map(m => m.pol_id).Name("pol_id");
            // ConvertUsing takes over reading for this member, so the column read is the one named
            // in GetField, not in the Name call; keep the two strings equal.
            Map(m => m.pol_claim_death).Name("pol_claim_death")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_death")));
            Map(m => m.pol_claim_disablement).Name("pol_claim_disablement")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_disablement")));
            Map(m => m.pol_claim_medical_expense).Name("pol_claim_medical_expense")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_medical_expense")));
            Map(m => m.pol_claim_daily_amount).Name("pol_claim_daily_amount")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_daily_amount")));
            Map(m => m.pol_claim_personal_accident).Name("pol_claim_personal_accident")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_personal_accident")));
            // The th-TH culture uses the Thai Buddhist calendar, so the year is Buddhist era:
            // "15/03/2563 10:00:00" becomes 15 March 2020, taken as UTC through AssumeUniversal.
            Map(m => m.pol_accident_date).Name("pol_accident_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
        }
    }
    /// <summary>
    /// Follows the same pattern as the life map, with paid and property amounts in place of the
    /// disablement and daily amounts.
    /// </summary>
    public class NonLifeClaimMapping : ClassMap<NonLifeClaim>
    {
        public NonLifeClaimMapping()
        {
            Map(m => m.pol_id).Name("pol_id");
            Map(m => m.pol_claim_paid).Name("pol_claim_paid")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_paid")));
            Map(m => m.pol_claim_death).Name("pol_claim_death")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_death")));
            Map(m => m.pol_claim_medical_expense).Name("pol_claim_medical_expense")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_medical_expense")));
            Map(m => m.pol_claim_personal_accident).Name("pol_claim_personal_accident")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_personal_accident")));
            Map(m => m.pol_claim_property).Name("pol_claim_property")
                .ConvertUsing(x => Utility.ConvertToDecimal(x.GetField("pol_claim_property")));
            // Unlike the life map, this date column has no pol_ prefix, so the header must read
            // accident_date.
            Map(m => m.accident_date).Name("accident_date")
                .TypeConverterOption.CultureInfo(new CultureInfo("th-TH"))
                .TypeConverterOption.Format("dd/MM/yyyy HH:mm:ss")
                .TypeConverterOption.DateTimeStyles(DateTimeStyles.AssumeUniversal);
        }
    }
}
