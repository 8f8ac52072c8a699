/*
 * Gives the outward form of a customer as produced by Customer.ToOutput. It has the same six
 * string fields as Customer, but its nine policy lists hold Base policy types instead of the full
 * policy models.
 */
using System.Collections.Generic;

namespace PELVIZO
{
    public class CustomerOutput
    {
        /// <summary>
        /// Empty defaults keep an instance built on its own free of null fields. Customer.ToOutput
        /// overwrites all fifteen properties.
        /// </summary>
        public CustomerOutput()
        {
            this.cust_first_name = "";
            this.cust_last_name = "";
            this.cust_nat_id = "";
            this.cust_sub_district = "";
            this.cust_district = "";
            this.cust_province = "";
            this.policy_li = new List<PELVIZO.Models.Life.BaseLifePolicy>();
            this.policy_ah = new List<PELVIZO.GWModels.Life.BaseAHPolicy>();
            this.policy_ci = new List<PELVIZO.GWModels.NonLife.BaseCIPolicy>();
            this.policy_fi = new List<PELVIZO.GWModels.NonLife.BaseFIPolicy>();
            this.policy_mc = new List<PELVIZO.GWModels.NonLife.BaseMCPolicy>();
            this.policy_mi = new List<PELVIZO.GWModels.NonLife.BaseMIPolicy>();
            this.policy_mv = new List<PELVIZO.GWModels.NonLife.BaseMVPolicy>();
            this.policy_pa = new List<PELVIZO.GWModels.NonLife.BasePAPolicy>();
            this.policy_ta = new List<PELVIZO.GWModels.NonLife.BaseTAPolicy>(); 
        }

        public string cust_first_name { get; set; }
        public string cust_last_name { get; set; }
        public string cust_nat_id { get; set; }
        public string cust_sub_district { get; set; }
        public string cust_district { get; set; }
        public string cust_province { get; set; }

        /// <summary>
        /// policy_li's element type comes from PELVIZO.Models.Life, while the other lists use
        /// GWModels. Each list type must accept what the matching policy ToOutput returns, or the
        /// assignments in Customer stop compiling.
        /// </summary>
        public List<PELVIZO.Models.Life.BaseLifePolicy> policy_li { get; set; }
        public List<PELVIZO.GWModels.Life.BaseAHPolicy> policy_ah { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseCIPolicy> policy_ci { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseFIPolicy> policy_fi { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseMCPolicy> policy_mc { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseMIPolicy> policy_mi { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseMVPolicy> policy_mv { get; set; }
        public List<PELVIZO.GWModels.NonLife.BasePAPolicy> policy_pa { get; set; }
        public List<PELVIZO.GWModels.NonLife.BaseTAPolicy> policy_ta { get; set; }


    }

}
