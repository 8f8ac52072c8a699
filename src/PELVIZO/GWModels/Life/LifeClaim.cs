/*
 * Holds the claim amounts and accident date recorded against one policy, for storage in MongoDB
 * and output as JSON. ToOutput builds a new LifeClaim carrying the same seven values.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using OICGW_CONF;
using PELVIZO.Models;

namespace PELVIZO.GWModels.Life
{
    /// <summary>
    /// MongoDB writes this string as the type discriminator of stored documents, so the stored
    /// value stays tied to this text even if the class name changes.
    /// </summary>
    [BsonDiscriminator("LifeClaim")]
    public class LifeClaim: BaseModel, IDisposable
    {
        public string pol_id { get; set; }

        public decimal pol_claim_death { get; set; }

        public decimal pol_claim_disablement { get; set; }

        public decimal pol_claim_medical_expense { get; set; }

        public decimal pol_claim_daily_amount { get; set; }

        public decimal pol_claim_personal_accident { get; set; }

        /// <summary>
        /// The MongoDB driver stores DateTime as UTC and converts it back to local time on read;
        /// the JSON form is left to CustomDateTimeConverter.
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime pol_accident_date { get; set; }

        public void Dispose()
        {
        }
        /// <summary>
        /// Only the properties declared in this class are assigned; members inherited from
        /// BaseModel keep whatever a new instance starts with.
        /// </summary>
        public LifeClaim ToOutput()
        {
            LifeClaim objReturn = new LifeClaim();
            objReturn.pol_id = pol_id;

            objReturn.pol_claim_death = pol_claim_death;

            objReturn.pol_claim_disablement =  pol_claim_disablement;

            objReturn.pol_claim_medical_expense = pol_claim_medical_expense;

            objReturn.pol_claim_daily_amount = pol_claim_daily_amount;

            objReturn.pol_claim_personal_accident = pol_claim_personal_accident;

            objReturn.pol_accident_date = pol_accident_date;

            return objReturn;
        }
    }
}
