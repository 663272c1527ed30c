/*
 * Describes a delivery location or contact for a client: a name, an Address, contact details,
 * rural and tracking flags, cost centre and site links, and preferred carrier types. Each member
 * is a DataMember, and the constructor gives a new object an Id of 0, the current local time for
 * both timestamps and an empty Address.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    [DataContract]
    public class Contact
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so these defaults apply only to
        /// objects built with new or by a serializer that calls this constructor.
        /// </summary>
        public Contact()
        {
            Id = 0;
            CreatedAt = DateTime.Now;
            UpdatedAt = DateTime.Now;
            // Address's own constructor sets the street fields to empty strings and the country
            // code, so StreetAddress can be read at once without throwing.
            this.Address = new Address();
        }
        [DataMember]
        [DisplayName("Location Id")]
        public int Id { get; set; }
        [DataMember]
        [DisplayName("Client Id")]
        public int ClientId { get; set; }
        [DataMember]
        [DisplayName("Client Location Code")]
        [StringLength(20)]
        public string ClientLocationCode { get; set; }
        [DataMember]
        [DisplayName("Name")]
        [StringLength(50)]
        [Required]
        public string Name { get; set; }
        [DataMember]
        public Address Address { get; set; }
        [DataMember]
        [DisplayName("Email")]
        [StringLength(200)]
        public string Email { get; set; }
        [DataMember]
        [DisplayName("Contact Person")]
        [StringLength(50)]
        public string ContactPerson { get; set; }
        [DataMember]
        [DisplayName("Phone Number")]
        [StringLength(50)]
        public string PhoneNumber { get; set; }
        [DataMember]
        [DisplayName("Created At")]
        public DateTime CreatedAt { get; set; }
        [DataMember]
        [DisplayName("Updated By")]
        [StringLength(50)]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Set once here with DateTime.Now; nothing in this class refreshes it when a property
        /// changes.
        /// </summary>
        [DataMember]
        [DisplayName("Updated At")]
        public DateTime UpdatedAt { get; set; }
        [DataMember]
        [DisplayName("One Off Address")]
        public bool OneOffAddress { get; set; }
        [DataMember]
        [DisplayName("Is Rural")]
        public bool IsRural { get; set; }
        [DataMember]
        [DisplayName("Delivery Instructions")]
        [StringLength(120)]
        public string DeliveryInstructions { get; set; }
        [DataMember]
        [DisplayName("Send Tracking Email")]
        public bool SendTrackingEmail { get; set; }
        [DataMember]
        [DisplayName("Is Account Site")]
        public bool IsAccountSite { get; set; }
        [DataMember]
        [DisplayName("Cost Centre Id")]
        public int CostCentreId { get; set; }
        [DataMember]
        [DisplayName("Explicit Not Rural")]
        public bool ExplicitNotRural { get; set; }
        /// <summary>
        /// Nullable, so "no site" is null, while CostCentreId is a plain int whose unset value is
        /// 0.
        /// </summary>
        [DataMember]
        [DisplayName("Site Id")]
        public int? SiteId { get; set; }

        /// <summary>
        /// Unlike ClientCostCentre, the constructor does not create this list, so it stays null
        /// until it is assigned or deserialized.
        /// </summary>
        [DataMember]
        public List<Carrier.CarrierTypeEnum> PreferedCarrierTypes { get; set; }
    }
}
