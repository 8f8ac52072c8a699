/*
 * Carries a person's identifying fields; thaiid is the only required field and is checked in two
 * places.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PELVIZO.Models
{
    public class PolicyInput: IValidatableObject
    {
        [Required]
        public string thaiid { get; set; }
        public string thfirstname { get; set; }
        public string thlastname { get; set; }
        public string enfirstname { get; set; }
        public string enlastname { get; set; }
        public string mobilelast4digit { get; set; }

        /// <summary>
        /// Yields a single error tied to thaiid only when it equals the empty string; null and
        /// whitespace pass this check and are left to [Required].
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if(thaiid == "")
            {
                yield return new ValidationResult("thaiid is invalid", new[] { "thaiid" });

            }
        }
    }
}
