/*
 * Loads small CSV files through AHPolicyRepo, LifeClaimRepo and LogErrorRepo, then checks single
 * fields on what is read back. Each test drops its own collection before loading, so what it reads
 * comes only from its own file or insert.
 */
using PELVIZO.Models;
using PELVIZO.Repository;
using System;
using Xunit;

namespace PELVIZO.Tests
{
    // The four slips of issue 4, each through its real repository against the stand-in.
    [Collection("Mongo")]
    public class SlipTests
    {
        [Fact]
        public void AHPolicyHealthCoverageReadsItsOwnColumns()
        {
            var repo = new AHPolicyRepo("T_Slip_AH");
            repo.DropCollection();
            // The flag and the out count are not what is checked here; only the stored values are.
            repo.CreateDataFromFile(TestData.File("policy_ah.csv"), false, out int count);

            var policy = repo.Get("1100000000001");
            // Each health coverage amount must come from its own column, so two different columns
            // are checked with two different values.
            Assert.Equal(5000m, policy.pol_heal_cov_ipd_per_year);
            Assert.Equal(700m, policy.pol_heal_cov_opd_radiation_cancer);
        }

        [Fact]
        public void LogErrorsReadBack()
        {
            var repo = new LogErrorRepo("T_Slip_LogError");
            repo.DropCollection();
            // ErrorCode is a string, and "500" must come back as text.
            repo.Create(new LogError { LogID = "E1", ErrorCode = "500" });

            Assert.Equal("500", Assert.Single(repo.Get()).ErrorCode);
        }

        [Fact]
        public void LifeClaimTotalsIncludePersonalAccident()
        {
            var repo = new LifeClaimRepo("T_Slip_ClaimLife");
            repo.DropCollection();
            repo.CreateDataFromFile(TestData.File("claim_life.csv"), false, out int count);

            // Get with a policy id and two dates gives the totals for that policy's claims between
            // the dates.
            var total = repo.Get("LI-001", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            Assert.Equal(1200m, total.pol_claim_personal_accident);
        }

        [Fact]
        public void GetWithRangeReturnsThePolicysClaimsBetweenTheDatesBothEndsIncluded()
        {
            var repo = new LifeClaimRepo("T_Slip_ClaimLife_Range");
            repo.DropCollection();
            repo.CreateDataFromFile(TestData.File("claim_life.csv"), false, out int count);

            // GetWithRange takes the dates as text, and both ends count, so a claim exactly at
            // either bound is kept; two claims fall between these times.
            var claims = repo.GetWithRange("LI-001", "2024-03-01 10:00:00", "2024-04-15 09:30:00");
            Assert.Equal(2, claims.Count);
            // An unknown policy gives an empty list here, while the total form of Get gives null
            // for an unknown policy.
            Assert.Empty(repo.GetWithRange("LI-999", "2024-01-01", "2024-12-31"));
        }
    }
}
