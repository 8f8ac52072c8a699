/*
 * Holds one customer's name, national ID, address parts and nine typed policy lists, and turns it
 * into a CustomerOutput. Both conversions, for one customer or for a list, copy the six strings
 * unchanged. Each policy list goes through the static ToOutput of its own policy type. The
 * constructor starts every field non-null, so a customer that is only constructed and then filled
 * converts without null lists reaching the policy converters.
 */
using System.Collections.Generic;

namespace PELVIZO
{
    public class Customer : PELVIZO.Models.BaseModel, System.IDisposable
    {
        /// <summary>
        /// Every string starts as "" and every list as an empty list, so ToOutput works on a fresh
        /// instance. Any caller that later assigns null to one of these properties loses that
        /// guarantee.
        /// </summary>
        public Customer()
        {
            this.cust_first_name = "";
            this.cust_last_name = "";
            this.cust_nat_id = "";
            this.cust_sub_district = "";
            this.cust_district = "";
            this.cust_province = "";
            this.policy_li = new List<PELVIZO.GWModels.Life.LifePolicy>();
            this.policy_ah = new List<PELVIZO.GWModels.Life.AHPolicy>();
            this.policy_ci = new List<PELVIZO.GWModels.NonLife.CIPolicy>();
            this.policy_fi = new List<PELVIZO.GWModels.NonLife.FIPolicy>();
            this.policy_mc = new List<PELVIZO.GWModels.NonLife.MCPolicy>();
            this.policy_mi = new List<PELVIZO.GWModels.NonLife.MIPolicy>();
            this.policy_mv = new List<PELVIZO.GWModels.NonLife.MVPolicy>();
            this.policy_pa = new List<PELVIZO.GWModels.NonLife.PAPolicy>();
            this.policy_ta = new List<PELVIZO.GWModels.NonLife.TAPolicy>();
        }
        #region ObjectClass
        /// <summary>
        /// The six string fields are copied unchanged into CustomerOutput under the same names,
        /// with no trimming or validation.
        /// </summary>
        public string cust_first_name { get; set; }
        public string cust_last_name { get; set; }
        public string cust_nat_id { get; set; }
        public string cust_sub_district { get; set; }
        public string cust_district { get; set; }
        public string cust_province { get; set; }
        /// <summary>
        /// There are nine policy lists, one per policy type, each converted by that type's static
        /// ToOutput. Adding a new list here also means adding it to both ToOutput methods and to
        /// CustomerOutput.
        /// </summary>
        public List<PELVIZO.GWModels.Life.LifePolicy> policy_li { get; set; }
        public List<PELVIZO.GWModels.Life.AHPolicy> policy_ah { get; set; }
        public List<PELVIZO.GWModels.NonLife.CIPolicy> policy_ci { get; set; }
        public List<PELVIZO.GWModels.NonLife.FIPolicy> policy_fi { get; set; }
        public List<PELVIZO.GWModels.NonLife.MCPolicy> policy_mc { get; set; }
        public List<PELVIZO.GWModels.NonLife.MIPolicy> policy_mi { get; set; }
        public List<PELVIZO.GWModels.NonLife.MVPolicy> policy_mv { get; set; }
        public List<PELVIZO.GWModels.NonLife.PAPolicy> policy_pa { get; set; }
        public List<PELVIZO.GWModels.NonLife.TAPolicy> policy_ta { get; set; }


        /// <summary>
        /// All fifteen CustomerOutput properties are set here. The empty lists made by the
        /// CustomerOutput constructor are replaced by whatever each policy converter returns.
        /// </summary>
        public CustomerOutput ToOutput()
        {
            return new CustomerOutput()
            {
                cust_first_name = cust_first_name,
                cust_last_name = cust_last_name,
                cust_nat_id = cust_nat_id,
                cust_district = cust_district,
                cust_province = cust_province,
                cust_sub_district = cust_sub_district,
                policy_li = PELVIZO.GWModels.Life.LifePolicy.ToOutput(policy_li),
                policy_ah = PELVIZO.GWModels.Life.AHPolicy.ToOutput(policy_ah),
                policy_ci = PELVIZO.GWModels.NonLife.CIPolicy.ToOutput(policy_ci),
                policy_fi = PELVIZO.GWModels.NonLife.FIPolicy.ToOutput(policy_fi),
                policy_mc = PELVIZO.GWModels.NonLife.MCPolicy.ToOutput(policy_mc),
                policy_mi = PELVIZO.GWModels.NonLife.MIPolicy.ToOutput(policy_mi),
                policy_mv = PELVIZO.GWModels.NonLife.MVPolicy.ToOutput(policy_mv),
                policy_pa = PELVIZO.GWModels.NonLife.PAPolicy.ToOutput(policy_pa),
                policy_ta = PELVIZO.GWModels.NonLife.TAPolicy.ToOutput(policy_ta),
            };
        }

        /// <summary>
        /// This repeats the field mapping of the instance ToOutput for each element, so a field
        /// added to one method must be added to the other. The result has the same count and order
        /// as the input, and an empty list gives an empty result. A null lstObj, or a null element,
        /// throws NullReferenceException.
        /// </summary>
        public static List<CustomerOutput> ToOutput(List<Customer> lstObj)
        {

            List<CustomerOutput> result = new List<CustomerOutput>();
            // Iterating with foreach means lstObj must not be modified while the conversion runs,
            // or the enumerator throws.
            foreach(var obj in lstObj)
            {
                CustomerOutput tmp = new CustomerOutput();
                tmp.cust_first_name = obj.cust_first_name;
                tmp.cust_last_name = obj.cust_last_name;
                tmp.cust_nat_id = obj.cust_nat_id;
                tmp.cust_sub_district = obj.cust_sub_district;
                tmp.cust_district = obj.cust_district;
                tmp.cust_province = obj.cust_province;
                // Each converter receives the customer's own list reference, so a null policy list
                // on an element is passed straight to that converter.
                tmp.policy_li = PELVIZO.GWModels.Life.LifePolicy.ToOutput(obj.policy_li);
                tmp.policy_ah = PELVIZO.GWModels.Life.AHPolicy.ToOutput(obj.policy_ah);
                tmp.policy_ci = PELVIZO.GWModels.NonLife.CIPolicy.ToOutput(obj.policy_ci);
                tmp.policy_fi = PELVIZO.GWModels.NonLife.FIPolicy.ToOutput(obj.policy_fi);
                tmp.policy_mc = PELVIZO.GWModels.NonLife.MCPolicy.ToOutput(obj.policy_mc);
                tmp.policy_mi = PELVIZO.GWModels.NonLife.MIPolicy.ToOutput(obj.policy_mi);
                tmp.policy_mv = PELVIZO.GWModels.NonLife.MVPolicy.ToOutput(obj.policy_mv);
                tmp.policy_pa = PELVIZO.GWModels.NonLife.PAPolicy.ToOutput(obj.policy_pa);
                tmp.policy_ta = PELVIZO.GWModels.NonLife.TAPolicy.ToOutput(obj.policy_ta);
                result.Add(tmp);
            }
            return result;
        }

        #endregion
        public void Dispose()
        {
        }
    }
}
