using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    /// <summary>
    /// Postal address whose street parts start empty rather than null, so StreetAddress can call
    /// string methods on them.
    /// </summary>
    public class Address
    {
        public Address()
        {
            StreetName = string.Empty;
            StreetNo = string.Empty;
            BuildingName = string.Empty;
            // New addresses default to New Zealand.
            CountryCode = "NZ";
        }

        [DisplayName("Building Name")]
        [StringLength(50)]
        public string BuildingName { get; set; }

        [DisplayName("Street No")]
        [StringLength(50)]
        public string StreetNo { get; set; }

        [DisplayName("Street Name")]
        [StringLength(50)]
        public string StreetName { get; set; }
        
        [DisplayName("Suburb")]
        [StringLength(50)]
        public string Suburb { get; set; }

        [DisplayName("Town")]
        [StringLength(50)]
        public string City { get; set; }

        [DisplayName("Post Code")]
        [StringLength(10)]
        public string PostCode { get; set; }

        [DisplayName("Country Code")]
        [Required]
        [StringLength(2)]
        public string CountryCode { get; set; }

        /// <summary>
        /// Looked up on each read from CountryCode.
        /// </summary>
        public string CountryName
        {
            get
            {
                return GeoHelper.CountryName(CountryCode);
            }
        }

        /// <summary>
        /// Skips StreetNo when StreetName already begins with it and a space, so "12" and "12 High St"
        /// give "12 High St", not "12 12 High St", while "1" and "10 High St" give "1 10 High St".
        /// StartsWith throws if StreetName has been set to null.
        /// </summary>
        public string StreetAddress
        {
            get
            {
                if (this.StreetName.StartsWith(this.StreetNo + " "))
                {
                    return this.StreetName;
                }
                return (this.StreetNo + " " + this.StreetName).Trim();
            }
            // Setting the whole street line clears StreetNo so the number is not added twice.
            set
            {
                this.StreetNo = string.Empty;
                this.StreetName = value;
            }
        }
    }
}
