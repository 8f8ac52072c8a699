/*
 * Loads CSV files into each repository and checks what is stored: customers, each policy kind,
 * riders and claims. CreateDataFromFile adds rows and CreateDataFromFileToUpdate replaces rows
 * with the same key, so loading one file both ways must leave one copy. Policy kinds are chosen by
 * a string through PolicyRepo and driven with dynamic, so one theory covers nine repository types.
 * Each test drops its collections first, because the server is shared across the Mongo collection.
 */
using PELVIZO.Repository;
using System;
using System.IO;
using Xunit;

namespace PELVIZO.Tests
{
    // Jobs 2 to 5: CSV files into their collections through each repository.
    [Collection("Mongo")]
    public class UploadTests
    {
        /// <summary>
        /// Midnight on 2024-01-01 UTC, the instant the files write as 01/01/2567, year 2024 in the
        /// Buddhist era.
        /// </summary>
        private static readonly DateTime BuddhistNewYear2567 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void CustomerFileLoadsAndToUpdateReplacesTheRowWithTheSameThaiId()
        {
            var repo = new CustomerRepo("T_Upload_Customer");
            repo.DropCollection();

            // The customer file holds two rows, so the out count must be 2.
            Assert.True(repo.CreateDataFromFile(TestData.File("customers.csv"), true, out int count));
            Assert.Equal(2, count);
            // The changed file has the same national ids, so the rows are replaced and the total
            // stays 2.
            Assert.True(repo.CreateDataFromFileToUpdate(TestData.File("customers_changed.csv"), false, out count));

            var customers = repo.Get();
            Assert.Equal(2, customers.Count);
            var changed = Assert.Single(customers, c => c.cust_nat_id == "1100000000001");
            Assert.Equal("สีลม", changed.cust_sub_district);
            Assert.Equal("จตุจักร", Assert.Single(customers, c => c.cust_nat_id == "1100000000002").cust_district);
            // For a missing file the customer repository gives false, while the policy
            // repositories throw FileNotFoundException.
            Assert.False(repo.CreateDataFromFile(TestData.File("missing.csv"), false, out count));
        }

        /// <summary>
        /// Maps a kind code to its policy repository; any code not listed, TA included, gives a
        /// TAPolicyRepo.
        /// </summary>
        public static dynamic PolicyRepo(string kind, string collection)
        {
            switch (kind)
            {
                case "LI": return new LifePolicyRepo(collection);
                case "AH": return new AHPolicyRepo(collection);
                case "CI": return new CIPolicyRepo(collection);
                case "FI": return new FIPolicyRepo(collection);
                case "MC": return new MCPolicyRepo(collection);
                case "MI": return new MIPolicyRepo(collection);
                case "MV": return new MVPolicyRepo(collection);
                case "PA": return new PAPolicyRepo(collection);
                default: return new TAPolicyRepo(collection);
            }
        }

        [Theory]
        [InlineData("LI")]
        [InlineData("AH")]
        [InlineData("CI")]
        [InlineData("FI")]
        [InlineData("MC")]
        [InlineData("MI")]
        [InlineData("MV")]
        [InlineData("PA")]
        [InlineData("TA")]
        public void PolicyFileLoadsWithBuddhistDatesAndAmountsAndToUpdateReplacesByPolId(string kind)
        {
            dynamic repo = PolicyRepo(kind, "T_Upload_Policy_" + kind);
            repo.DropCollection();
            string file = TestData.File("policy_" + kind.ToLower() + ".csv");
            int count;

            Assert.True(repo.CreateDataFromFile(file, true, out count));
            // The same file loaded again through ToUpdate replaces the row with the same pol_id,
            // so one document is left.
            Assert.True(repo.CreateDataFromFileToUpdate(file, false, out count));

            Assert.Single(repo.Get());
            dynamic policy = repo.Get("1100000000001");
            Assert.Equal(kind + "-001", policy.pol_id);
            // Converting to UTC makes the check hold whatever DateTimeKind the read gives back.
            Assert.Equal(BuddhistNewYear2567, ((DateTime)policy.pol_start_date).ToUniversalTime());
            Assert.Equal(1200.50m, policy.pol_payment_amount);
            // A value that does not parse as a number is read as 0, the same result
            // Utility.ConvertToDecimal gives.
            Assert.Equal(0m, policy.pol_daily_amount); // blank, and "n/a" in the life file
            Assert.ThrowsAny<FileNotFoundException>(() => repo.CreateDataFromFile(TestData.File("missing.csv"), false, out count));
        }

        [Fact]
        public void MCOverloadsWithoutACountLoadAndGiveFalseForAMissingFile()
        {
            var repo = new MCPolicyRepo("T_Upload_Policy_MC_NoCount");
            repo.DropCollection();

            // These overloads take no out count and must load the same as the counted forms.
            Assert.True(repo.CreateDataFromFile(TestData.File("policy_mc.csv"), false));
            Assert.True(repo.CreateDataFromFileToUpdate(TestData.File("policy_mc.csv"), false));

            Assert.Equal("1กข1234", Assert.Single(repo.Get()).pol_compulsory_plateno);
            Assert.False(repo.CreateDataFromFile(TestData.File("missing.csv"), false));
            Assert.False(repo.CreateDataFromFileToUpdate(TestData.File("missing.csv"), false));
        }

        [Theory]
        [InlineData("AH")]
        [InlineData("CI")]
        [InlineData("MI")]
        [InlineData("PA")]
        public void RiderFileLoadsAndReadsBackByPolId(string kind)
        {
            // The cast to dynamic gives the nested conditionals a common type; without it, the
            // four repository types share none.
            dynamic repo = kind == "AH" ? new AHRiderRepo("T_Upload_Rider_AH")
                : kind == "CI" ? new CIRiderRepo("T_Upload_Rider_CI")
                : kind == "MI" ? (dynamic)new MIRiderRepo("T_Upload_Rider_MI") : new PARiderRepo("T_Upload_Rider_PA");
            repo.DropCollection();
            int count;

            Assert.True(repo.CreateDataFromFile(TestData.File("rider_" + kind.ToLower() + ".csv"), true, out count));

            // Riders are looked up by the life policy they belong to, LI-001.
            dynamic rider = repo.Get("LI-001");
            Assert.Equal(kind, rider.rid_type);
            Assert.Equal("oic rider " + kind, rider.rid_name_oic);
            Assert.Equal(300m, rider.rid_payment_amount);
        }

        [Fact]
        public void ClaimTotalsSumOnlyTheClaimsInsideTheRange()
        {
            var life = new LifeClaimRepo("T_Upload_Claim_Life");
            var nonLife = new NonLifeClaimRepo("T_Upload_Claim_NonLife");
            life.DropCollection();
            nonLife.DropCollection();
            Assert.True(life.CreateDataFromFile(TestData.File("claim_life.csv"), true, out int count));
            Assert.True(nonLife.CreateDataFromFile(TestData.File("claim_nonlife.csv"), true, out count));
            var start = new DateTime(2024, 1, 1);
            var end = new DateTime(2024, 12, 31);

            // 3500 is the sum of the medical expenses of LI-001's claims between 2024-01-01 and
            // 2024-12-31; claims outside those dates add nothing.
            Assert.Equal(3500m, life.Get("LI-001", start, end).pol_claim_medical_expense);
            var motor = nonLife.Get("MC-001", start, end);
            Assert.Equal(1500m, motor.pol_claim_paid);
            Assert.Equal(300m, motor.pol_claim_medical_expense);
            // A policy with no claims in the range gives null, not a zero total.
            Assert.Null(life.Get("LI-999", start, end));
            // MV-001 has no rows in the non-life claim file, so it gets null too.
            Assert.Null(nonLife.Get("MV-001", start, end));
        }

        [Fact]
        public void ClaimFileToUpdateKeepsEveryClaimOfAPolicyAndReplacesTheOnesBefore()
        {
            var life = new LifeClaimRepo("T_Upload_Claim_Life_Update");
            var nonLife = new NonLifeClaimRepo("T_Upload_Claim_NonLife_Update");
            life.DropCollection();
            nonLife.DropCollection();

            // The same files are loaded twice through ToUpdate to show that the second load
            // replaces rows instead of adding them.
            for (int load = 0; load < 2; load++)
            {
                Assert.True(life.CreateDataFromFileToUpdate(TestData.File("claim_life.csv"), false, out int count));
                Assert.True(nonLife.CreateDataFromFileToUpdate(TestData.File("claim_nonlife.csv"), false, out count));
            }

            // Three life claims and nine non-life claims after two loads, the same as after one,
            // so each claim of a policy is kept once.
            Assert.Equal(3, life.Get().Count);
            Assert.Equal(9, nonLife.Get().Count);
            // The MC-001 total is still 1500 after the second load, so no claim is counted twice.
            Assert.Equal(1500m, nonLife.Get("MC-001", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)).pol_claim_paid);
        }
    }
}
