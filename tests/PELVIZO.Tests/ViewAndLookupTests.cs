/*
 * Builds the view layer from fixed collections and checks the look-ups that read through it. The
 * constructor runs before each test, as xUnit makes a new instance each time: it drops and reloads
 * the customers, every policy kind, the riders and the claims, then BsonDocumentRepo defines the
 * life, non-life and customer views over them. Tests then point a CustomerRepo at a view name and
 * check GetPolicy, GetAccident and getLiClaim. The collection and view names here are fixed, so
 * the view definitions and the collections they read must stay in step.
 */
using PELVIZO.Models;
using PELVIZO.Repository;
using System;
using System.Linq;
using Xunit;

namespace PELVIZO.Tests
{
    // Jobs 7 to 10: the views that join customers to policies, riders and claims, and the look-ups on them.
    [Collection("Mongo")]
    public class ViewAndLookupTests
    {
        /// <summary>
        /// The eight non-life kinds; LI is appended to this list for loading, but it has its own
        /// life views and is left out of the non-life claim views.
        /// </summary>
        private static readonly string[] NonLifeKinds = { "AH", "CI", "FI", "MC", "MI", "MV", "PA", "TA" };

        public ViewAndLookupTests()
        {
            int count;
            var customers = new CustomerRepo("T_Customer");
            customers.DropCollection();
            customers.CreateDataFromFile(TestData.File("customers.csv"), true, out count);
            foreach (var kind in NonLifeKinds.Append("LI"))
            {
                dynamic policies = UploadTests.PolicyRepo(kind, "T_Policy_" + kind);
                policies.DropCollection();
                policies.CreateDataFromFile(TestData.File("policy_" + kind.ToLower() + ".csv"), true, out count);
            }
            var riderAH = new AHRiderRepo("T_Rider_AH");
            riderAH.DropCollection();
            riderAH.CreateDataFromFile(TestData.File("rider_ah.csv"), true, out count);
            var riderPA = new PARiderRepo("T_Rider_PA");
            riderPA.DropCollection();
            riderPA.CreateDataFromFile(TestData.File("rider_pa.csv"), true, out count);
            new CIRiderRepo("T_Rider_CI").DropCollection();
            new MIRiderRepo("T_Rider_MI").DropCollection();
            var lifeClaims = new LifeClaimRepo("T_Claim_Life");
            lifeClaims.DropCollection();
            lifeClaims.CreateDataFromFile(TestData.File("claim_life.csv"), true, out count);
            var nonLifeClaims = new NonLifeClaimRepo("T_Claim_NonLife");
            nonLifeClaims.DropCollection();
            nonLifeClaims.CreateDataFromFile(TestData.File("claim_nonlife.csv"), true, out count);

            // The views are made only after all the collections are loaded.
            var views = new BsonDocumentRepo();
            views.CreateLiPolicyRider("T_Policy_LI", "V_Policy_LI_rider");
            views.CreateLiPolicyClaimRider("T_Policy_LI", "V_Policy_LI_Claim_rider");
            foreach (var kind in NonLifeKinds)
            {
                views.CreateNonLiPolicyClaim("T_Policy_" + kind, "V_Policy_" + kind + "_Claim");
            }
            views.CreateCustomerPolicy("T_Customer", "V_Customer_Policy");
            views.CreateCustomerPolicyClaim("T_Customer", "V_Customer_Policy_Claim");
        }

        [Fact]
        public void CustomerViewsCarryEveryKindOfPolicyTheRidersAndTheClaims()
        {
            // CustomerRepo is pointed at a view name, not a collection, so the joined customer
            // comes back in the Customer shape.
            var customer = new CustomerRepo("V_Customer_Policy").GetPolicy(new PolicyInput { thaiid = "1100000000001" });
            var withClaims = new CustomerRepo("V_Customer_Policy_Claim").GetPolicy(new PolicyInput { thaiid = "1100000000001" });

            foreach (var c in new[] { customer, withClaims })
            {
                Assert.Equal("LI-001", Assert.Single(c.policy_li).pol_id);
                // Customer 1100000000001 has exactly one policy of each non-life kind in the
                // policy files.
                Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { c.policy_ah.Count, c.policy_ci.Count, c.policy_fi.Count,
                    c.policy_mc.Count, c.policy_mi.Count, c.policy_mv.Count, c.policy_pa.Count, c.policy_ta.Count });
                Assert.Equal("rider AH", Assert.Single(c.policy_li[0].LifeRider_AH).rid_name);
                Assert.Single(c.policy_li[0].LifeRider_PA);
                Assert.Empty(c.policy_li[0].LifeRider_CI);
            }
            // The view without claims leaves LifeClaim null, while the claim view fills it with a
            // list, so callers must tell null apart from empty.
            Assert.Null(customer.policy_li[0].LifeClaim);
            Assert.Equal(3, withClaims.policy_li[0].LifeClaim.Count);
            Assert.Equal(3, withClaims.policy_mc[0].NonLifeClaim.Count);
            // MV-001 has no claims, so the claim view gives an empty list here.
            Assert.Empty(withClaims.policy_mv[0].NonLifeClaim);
            // Customer 1100000000002 has no MC policy and gets an empty list, not null.
            Assert.Empty(Assert.Single(new CustomerRepo("V_Customer_Policy").Get(), c => c.cust_nat_id == "1100000000002").policy_mc);
        }

        [Fact]
        public void AViewThatCannotBeCreatedIsReportedToTheCaller()
        {
            var views = new BsonDocumentRepo();

            // A null source collection must make each view creation throw to the caller instead of
            // failing quietly.
            Assert.ThrowsAny<Exception>(() => views.CreateLiPolicyRider(null, "V_Policy_LI_rider"));
            Assert.ThrowsAny<Exception>(() => views.CreateLiPolicyClaimRider(null, "V_Policy_LI_Claim_rider"));
            Assert.ThrowsAny<Exception>(() => views.CreateNonLiPolicyClaim(null, "V_Policy_MC_Claim"));
            Assert.ThrowsAny<Exception>(() => views.CreateCustomerPolicy(null, "V_Customer_Policy"));
            Assert.ThrowsAny<Exception>(() => views.CreateCustomerPolicyClaim(null, "V_Customer_Policy_Claim"));
        }

        [Fact]
        public void GetPolicyFindsByThaiIdAndNamesMustMatch()
        {
            var repo = new CustomerRepo("V_Customer_Policy");

            // Names are optional; when one is given, it must match as well as the id, or the
            // result is null.
            Assert.Equal("ใจดี", repo.GetPolicy(new PolicyInput { thaiid = "1100000000001", thfirstname = "สมชาย" }).cust_last_name);
            Assert.Null(repo.GetPolicy(new PolicyInput { thaiid = "1100000000001", thfirstname = "สมหญิง" }));
            Assert.Null(repo.GetPolicy(new PolicyInput { thaiid = "1100000000001", thlastname = "รักไทย" }));
        }

        [Fact]
        public void GetAccidentFindsByPlateWithProvinceOrByAssetName()
        {
            var repo = new CustomerRepo("V_Customer_Policy");

            // A plate with a province finds the policy only when the province matches too.
            Assert.Equal("1100000000001", Assert.Single(repo.GetAccident(new AccidentInput { plateno = "1กข1234", province = "กรุงเทพมหานคร" })).cust_nat_id);
            Assert.Single(repo.GetAccident(new AccidentInput { plateno = "2ขค5678", province = "เชียงใหม่" }));
            Assert.Empty(repo.GetAccident(new AccidentInput { plateno = "1กข1234", province = "เชียงใหม่" }));
            // With no province, the plate alone matches, and two records come back.
            Assert.Equal(2, repo.GetAccident(new AccidentInput { plateno = "1กข1234" }).Count);
            // Spaces around the asset name and the first name are trimmed before they are
            // compared.
            Assert.Single(repo.GetAccident(new AccidentInput { assetname = "  บ้านริมน้ำ ", thfirstname = " สมชาย" }));
            // Only the start of an asset name does not match, unlike the fragment search of
            // GetByPlaceName.
            Assert.Empty(repo.GetAccident(new AccidentInput { assetname = "บ้าน" }));
        }

        [Fact]
        public void GetLiClaimCopiesThePeriodsTotalsOntoThePoliciesThatHaveClaims()
        {
            var repo = new CustomerRepo("V_Customer_Policy");
            // getLiClaim takes customers already read and a date range, and writes the claim
            // totals for that range onto their policies.
            var customers = repo.getLiClaim(repo.Get(), new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

            var customer = customers.Single(c => c.cust_nat_id == "1100000000001");
            Assert.Equal(3500m, customer.policy_li[0].pol_claim_medical_expense);
            Assert.Equal(1200m, customer.policy_li[0].pol_claim_personal_accident);
            Assert.Equal(1500m, customer.policy_mc[0].pol_claim_paid);
            Assert.Equal(300m, customer.policy_mc[0].pol_claim_medical_expense);
            foreach (var paid in new[] { customer.policy_ah[0].pol_claim_paid, customer.policy_ci[0].pol_claim_paid, customer.policy_fi[0].pol_claim_paid,
                customer.policy_mi[0].pol_claim_paid, customer.policy_pa[0].pol_claim_paid, customer.policy_ta[0].pol_claim_paid })
            {
                // Each of these kinds has claims paid totalling 1000 in the non-life claim file.
                Assert.Equal(1000m, paid);
            }
            Assert.Equal(123m, customer.policy_mv[0].pol_claim_property);
        }

        [Fact]
        public void GetLiClaimGivesMVPoliciesTheirClaimsPersonalAccidentAndPropertyTotals()
        {
            // This test adds a second MV claim file without dropping first; the constructor
            // rebuilds the collections before every test, so the extra rows stay within this test.
            new NonLifeClaimRepo("T_Claim_NonLife").CreateDataFromFile(TestData.File("claim_nonlife_mv.csv"), false, out int count);
            var repo = new CustomerRepo("V_Customer_Policy");
            var customers = repo.getLiClaim(repo.Get(), new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

            var motor = customers.Single(c => c.cust_nat_id == "1100000000001").policy_mv[0];
            Assert.Equal(50m, motor.pol_claim_personal_accident);
            Assert.Equal(60m, motor.pol_claim_property);
        }
    }
}
