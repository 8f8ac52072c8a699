/*
 * Builds read-only MongoDB views that join one source collection to several others, so each source
 * document carries arrays of its related records. Every public method follows the same sequence:
 * drop whatever currently holds the view name, build a list of $lookup stages, then register the
 * view with CreateView on the inherited database handle. The views are not materialized; the
 * server runs the stored pipeline each time the view is read, so the joined collections only have
 * to exist at read time. Some lookup targets are themselves views, so the views build on one
 * another, and those targets are looked up purely by name.
 */
using MongoDB.Bson;
using PELVIZO.Connector;
using System.Linq;
using CsvHelper;
using System;
using MongoDB.Driver;

namespace PELVIZO.Repository
{
    /// <summary>
    /// Works on untyped BsonDocument values, so the view pipelines are built from raw stage
    /// documents rather than typed expressions.
    /// </summary>
    public class BsonDocumentRepo : MongoConnector<BsonDocument>
    {
        /// <summary>
        /// Adds no setup of its own; the database handle that every method uses comes from the base
        /// connector.
        /// </summary>
        public BsonDocumentRepo()
            : base()
        {
        }

        #region Query

        /// <summary>
        /// Creates a per-customer view over viewOn that attaches policy records from nine sources,
        /// all matched on cust_nat_id. The result fields are policy_li, policy_ah, policy_ci,
        /// policy_fi, policy_mc, policy_mi, policy_mv, policy_pa and policy_ta. If viewOn already
        /// has a field with one of these names, the lookup output replaces it.
        /// </summary>
        public void CreateCustomerPolicy(string viewOn, string viewName)
        {
            // The drop and the create are separate calls, so if creation fails after a successful
            // drop, the view name is left undefined until the method runs again.
            try
            {
                //drop the existing collection
                database.DropCollection(viewName);

                // Each stage is an equality $lookup that adds an array holding every matching
                // foreign document. For example, a customer whose cust_nat_id appears in two
                // T_Policy_AH documents gets a two-element policy_ah array, and a customer with no
                // match gets an empty array rather than a missing field. If the source document
                // lacks cust_nat_id, MongoDB matches foreign documents whose cust_nat_id is null
                // or absent.
                var pipeline = new[]
                    {
                        new BsonDocument("$lookup",
                            new BsonDocument{
                                { "from", "V_Policy_LI_rider"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_li" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_AH"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ah" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_CI"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ci" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_FI"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_fi" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_MC"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mc" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_MI"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mi" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_MV"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mv" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_PA"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_pa" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Policy_TA"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ta" }
                            }
                        )
                    };

                // The BsonDocument array is implicitly converted to the driver's pipeline
                // definition. The input and output types are both BsonDocument because nothing in
                // the view is typed. Creating a view under a name that already exists fails, which
                // is why the drop comes first.
                database.CreateView<BsonDocument, BsonDocument>(viewName, viewOn, pipeline);
            }
            catch (System.Exception ex)
            {
                // The message names the view being created so the failing step can be found in
                // console output, and the exception text is appended.
                Console.WriteLine("DAL: Error in process Create View : " + viewName + ". Error Is : " + ex.Message);
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the failure after it is logged.
                throw;
            }
        }

        /// <summary>
        /// Same shape as CreateCustomerPolicy, with the same nine output field names, but every
        /// source is the claim-joined variant. A consumer can therefore read either view with the
        /// same field paths and only the contents of each array differ.
        /// </summary>
        public void CreateCustomerPolicyClaim(string viewOn, string viewName)
        {
            try
            {
                //drop the existing collection
                database.DropCollection(viewName);

                // The life source here is V_Policy_LI_Claim_rider, whose name matches the kind of
                // view CreateLiPolicyClaimRider produces, so each policy_li element may already
                // carry nested claim and rider arrays. A lookup into a collection or view that
                // does not exist yields empty arrays instead of an error when the view is read.
                var pipeline = new[]
                    {
                        new BsonDocument("$lookup",
                            new BsonDocument{
                                { "from", "V_Policy_LI_Claim_rider"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_li" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_AH_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ah" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_CI_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ci" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_FI_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_fi" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_MC_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mc" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_MI_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mi" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_MV_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_mv" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_PA_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_pa" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "V_Policy_TA_Claim"},
                                { "localField", "cust_nat_id"},
                                { "foreignField", "cust_nat_id"},
                                { "as", "policy_ta" }
                            }
                        )
                    };

                // Registers the view under the name that was just dropped. If viewOn names a
                // missing collection, the view still resolves when read, but it returns no
                // documents.
                database.CreateView<BsonDocument, BsonDocument>(viewName, viewOn, pipeline);
            }
            catch (System.Exception ex)
            {
                // Uses the same message as the other creators, so only the embedded view name
                // tells them apart in the log.
                Console.WriteLine("DAL: Error in process Create View : " + viewName + ". Error Is : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates a per-policy view that joins on pol_id instead of cust_nat_id. It attaches life
        /// claims as LifeClaim and four rider types as LifeRider_AH, LifeRider_CI, LifeRider_MI and
        /// LifeRider_PA. The claim lookup is the only difference from CreateLiPolicyRider.
        /// </summary>
        public void CreateLiPolicyClaimRider(string viewOn, string viewName)
        {
            try
            {
                //drop the existing collection
                database.DropCollection(viewName);

                // LifeClaim is added first, but the stages are independent because each matches
                // only on pol_id from the source document. Reordering them changes only the field
                // order in the output documents.
                var pipeline = new[]
                    {
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Claim_Life"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeClaim" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_AH"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_AH" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_CI"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_CI" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_MI"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_MI" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_PA"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_PA" }
                            }
                        )
                    };

                // Any view built with a lookup into this one picks up changes to it on the next
                // read, since nothing is copied.
                database.CreateView<BsonDocument, BsonDocument>(viewName, viewOn, pipeline);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("DAL: Error in process Create View : " + viewName + ". Error Is : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same per-policy join as CreateLiPolicyClaimRider without the claim lookup. It yields the
        /// four LifeRider_* arrays, each empty when no rider shares the policy's pol_id.
        /// </summary>
        public void CreateLiPolicyRider(string viewOn, string viewName)
        {
            try
            {
                //drop the existing collection
                database.DropCollection(viewName);

                // These four rider stages are identical, in both content and order, to the last
                // four stages of CreateLiPolicyClaimRider. Keeping them aligned keeps the rider
                // field names the same in both views.
                var pipeline = new[]
                    {
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_AH"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_AH" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_CI"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_CI" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_MI"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_MI" }
                            }
                        ),
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Rider_PA"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "LifeRider_PA" }
                            }
                        )
                    };

                database.CreateView<BsonDocument, BsonDocument>(viewName, viewOn, pipeline);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("DAL: Error in process Create View : " + viewName + ". Error Is : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates a per-policy view with a single lookup that attaches non-life claims under
        /// NonLifeClaim, matched on pol_id.
        /// </summary>
        public void CreateNonLiPolicyClaim(string viewOn, string viewName)
        {
            try
            {
                //drop the existing collection
                database.DropCollection(viewName);

                // A one-stage pipeline. A policy with three matching T_Claim_NonLife documents
                // gets a three-element NonLifeClaim array, and one with none gets an empty array.
                var pipeline = new[]
                    {
                        new BsonDocument("$lookup",
                            new BsonDocument
                            {
                                { "from", "T_Claim_NonLife"},
                                { "localField", "pol_id"},
                                { "foreignField", "pol_id"},
                                { "as", "NonLifeClaim" }
                            }
                        )
                    };

                // Registers the view exactly as the other creators do, so it can be dropped and
                // rebuilt by calling this method again.
                database.CreateView<BsonDocument, BsonDocument>(viewName, viewOn, pipeline);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("DAL: Error in process Create View : " + viewName + ". Error Is : " + ex.Message);
                // Rethrows after logging, so a failed creation is never silently ignored by the
                // caller.
                throw;
            }
        }
        #endregion
    }
}
