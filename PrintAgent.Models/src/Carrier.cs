/*
 * Describes a shipping carrier record with flat properties, plus nested enums that name the
 * integer codes for its carrier, service, consignment, manifest, label, sort code and grouping
 * types. Each enum property is a view over a stored int Id: reading casts the Id to the enum and
 * writing stores the enum's number, so the two never disagree. The constructor creates the
 * sub-carrier and delivery type lists, so a new record can take children at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    public class Carrier
    {
        /// <summary>
        /// Numbered 1 to 22 with no gaps; CarrierTypeId holds these numbers, so renumbering a
        /// member changes what every stored Id means.
        /// </summary>
        [Serializable]
        public enum CarrierTypeEnum
        {
            AusPost = 1,
            BulletFreight = 2,
            CourierPost = 3,
            FedEx = 4,
            Foodstuffs = 5,
            CastleParcel = 6,
            GenericBulk = 7,
            GenericCourier = 8,
            Mainstream = 9,
            PBCourier = 10,
            PBCourierXml = 11,
            PBTransport = 12,
            PostHaste = 13,
            NZCouriers = 14,
            UrgentCouriers = 15,
            LeadLogistics = 16,
            PBTransportXml = 17,
            PostHasteFreightForward = 18,
            AFNZ = 19,
            FirstGlobal = 20,
            NZPost = 21,
            NOWCouriers = 22
        }

        [Serializable]
        public enum ServiceTypeEnum
        {
            DomesticCourier = 1,
            PointToPoint = 2,
            DomesticBulk = 3,
            InternationalCourier = 4,
            InternationalBulk = 5,
            DomesticCourierFreightForward = 6,
            DomesticBulkFreightForward = 7
        }

        /// <summary>
        /// These numbers do not line up with CarrierTypeEnum: 4, 10 and 13 to 15 are absent, 6 is
        /// Freightways where CarrierTypeEnum has CastleParcel, and 18 is TollConnect where
        /// CarrierTypeEnum has PostHasteFreightForward, so casting between the two keeps the
        /// number, not the carrier.
        /// </summary>
        [Serializable]
        public enum ConsignmentTypeEnum
        {
            AusPost = 1,
            BulletFreight = 2,
            CourierPost = 3,
            Foodstuffs = 5,
            Freightways = 6,
            GenericBulk = 7,
            GenericCourier = 8,
            Mainstream = 9,
            PBCourierXml = 11,
            PBTransport = 12,
            LeadLogistics = 16,
            PBTransportXml = 17,
            TollConnect = 18,
            NZPostEasyTrack = 19

        }

        /// <summary>
        /// Value 11 is absent, LeadLogistics is 14 here but 16 in the carrier, consignment and
        /// manifest enums, and UrgentCouriers is 13 rather than 15, so an int taken from another
        /// enum's Id means something else here.
        /// </summary>
        [Serializable]
        public enum CarrierGroupTypeEnum
        {
            AusPost = 1,
            BulletFreight = 2,
            CourierPost = 3,
            FedEx = 4,
            Foodstuffs = 5,
            Freightways = 6,
            GenericBulk = 7,
            GenericCourier = 8,
            Mainstream = 9,
            PBCouriers = 10,
            PBTransport = 12,
            UrgentCouriers = 13,
            LeadLogistics = 14,
            FirstGlobal = 15,
            NZPost = 16

        }

        /// <summary>
        /// PBTransportXml is 13 here but 17 in ConsignmentTypeEnum, and TollConnect is 17 here but
        /// 18 there; value 15 has no member.
        /// </summary>
        [Serializable]
        public enum ManifestTypeEnum
        {
            AusPost = 1,
            BulletFreight = 2,
            CourierPost = 3,
            Foodstuffs = 5,
            Freightways = 6,
            GenericBulk = 7,
            GenericCourier = 8,
            Mainstream = 9,
            /// <summary>
            /// A ManifestTypeId of 10 still casts to this named member when read; code that names
            /// it directly gets an Obsolete warning.
            /// </summary>
            [Obsolete("PBCourier is no longer support")]
            PBCourier = 10,
            PBCourierXml = 11,
            PBTransport = 12,
            PBTransportXml = 13,
            FirstGlobalConsolidator = 14,
            LeadLogistics = 16,
            TollConnect = 17
        }

        /// <summary>
        /// Value 7 has no member, so a LabelFormatTypeId of 7 reads back as an unnamed enum value
        /// instead of failing.
        /// </summary>
        [Serializable]
        public enum LabelFormatTypeEnum
        {
            GenericCourier = 1,
            GenericBulk = 2,
            AusPost = 3,
            CourierPost = 4,
            FedEx = 5,
            Freightways = 6,
            PBTransport = 8,
            TollGlobalParcelsExpress = 9,
            GenericAddressLabel = 10,
            UrgentCouriers = 11,
            NZPostEasyTrack = 12,
            TollGlobalParcelsExpressSS = 13,
            GenericNoBarcode = 14,
            CN22 = 15,
            PBT2D = 16
        }

        /// <summary>
        /// The only enum in this class with a zero member, so a new Carrier, whose SortCodeTypeId
        /// starts at 0, reads as None, while the other enum properties read an unnamed 0 until
        /// their Id is set.
        /// </summary>
        [Serializable]
        public enum SortCodeTypeEnum
        {
            None = 0,
            SweetSpot = 1,
            Freightways = 2,
            PBT_Couriers = 3,
            PBT_Transport = 4
        }

        /// <summary>
        /// Value 3 is absent; PBT_Couriers is 5 here but 3 in SortCodeTypeEnum, so the two enums
        /// cannot be cast into each other.
        /// </summary>
        [Serializable]
        public enum ManifestPrintTypeEnum
        {
            GenericCourier = 1,
            GenericBulk = 2,
            PBT_Transport = 4,
            PBT_Couriers = 5,
            GenericInternational = 6

        }

        /// <summary>
        /// Both lists start empty so callers can add to them without a null check; the public
        /// setters can still replace them, including with null.
        /// </summary>
        public Carrier()
        {
            SubCarriers = new List<Carrier>();
            ServiceTypes = new List<CarrierDeliveryType>();
        }
        public int CarrierId { get; set; }
        public string Name { get; set; }
        public int RootCarrierId { get; set; }
        public string RootCarrierName { get; set; }
        public decimal VFC { get; set; }
        public bool IsActive { get; set; }
        public string LabelHeader { get; set; }

        public int ServiceTypeId { get; set; }
        /// <summary>
        /// Reading casts ServiceTypeId without checking that a member exists: an Id of 9 returns
        /// (ServiceTypeEnum)9 and no exception. Setting DomesticBulk stores 3. Every enum property
        /// below follows the same pattern.
        /// </summary>
        public ServiceTypeEnum ServiceType
        {
            get
            {
                return (ServiceTypeEnum)ServiceTypeId;
            }
            set
            {
                ServiceTypeId = (int)value;
            }
        }

        public int ConsignmentTypeId { get; set; }
        public ConsignmentTypeEnum ConsignmentType
        {
            get
            {
                return (ConsignmentTypeEnum)ConsignmentTypeId;
            }
            set
            {
                ConsignmentTypeId = (int)value;
            }
        }


        public int ManifestTypeId { get; set; }
        public ManifestTypeEnum ManifestType
        {
            get
            {
                return (ManifestTypeEnum)ManifestTypeId;
            }
            set
            {
                ManifestTypeId = (int)value;
            }
        }

        public int CarrierTypeId { get; set; }
        public CarrierTypeEnum CarrierType
        {
            get
            {
                return (CarrierTypeEnum)CarrierTypeId;
            }
            set
            {
                CarrierTypeId = (int)value;
            }
        }

        public int ManifestPrintTypeId { get; set; }
        public ManifestPrintTypeEnum ManifestPrintType
        {
            get
            {
                return (ManifestPrintTypeEnum)ManifestPrintTypeId;
            }
            set
            {
                ManifestPrintTypeId = (int)value;
            }
        }

        public int CarrierGroupTypeId { get; set; }
        public CarrierGroupTypeEnum CarrierGroupType
        {
            get
            {
                return (CarrierGroupTypeEnum)CarrierGroupTypeId;
            }
            set
            {
                CarrierGroupTypeId = (int)value;
            }
        }

        public int LabelFormatTypeId { get; set; }
        public LabelFormatTypeEnum LabelFormatType
        {
            get
            {
                return (LabelFormatTypeEnum)LabelFormatTypeId;
            }
            set
            {
                LabelFormatTypeId = (int)value;
            }
        }

        public int SortCodeTypeId { get; set; }
        public SortCodeTypeEnum SortCodeType
        {
            get
            {
                return (SortCodeTypeEnum)SortCodeTypeId;
            }
            set
            {
                SortCodeTypeId = (int)value;
            }
        }
        public int ConsignmentLength { get; set; }
        public int ManifestLength { get; set; }
        public string ManifestFileExtension { get; set; }
        public string XeroPurchaseCode { get; set; }
        public string XeroSaleCode { get; set; }
        public bool AutomatedPickups { get; set; }
        public string LogoPath { get; set; }
        public string PickupPhoneNumber { get; set; }
        public bool AutomatedManifesting { get; set; }
        public bool ShowOnManifestList { get; set; }
        /// <summary>
        /// Holds objects of this same type, so each sub-carrier has its own SubCarriers and
        /// ServiceTypes lists.
        /// </summary>
        public List<Carrier> SubCarriers { get; set; }
        public List<CarrierDeliveryType> ServiceTypes { get; set; }

        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string TrackingUrl { get; set; }
        public string CardLeftEmail_CS { get; set; }
        public string ManifestEmailName { get; set; }

        /// <summary>
        /// DisplayName and StringLength take effect only when a validator or UI reads them; the
        /// setter accepts a string of any length.
        /// </summary>
        [DisplayName("Attr1")]
        [StringLength(100)]
        public string Attr1 { get; set; }

        [DisplayName("Codes Site")]
        [StringLength(100)]
        public string Codes_Site { get; set; }

        [DisplayName("Codes Code1")]
        [StringLength(100)]
        public string Codes_Code1 { get; set; }

        [DisplayName("Codes Code2")]
        [StringLength(100)]
        public string Codes_Code2 { get; set; }
        /// <summary>
        /// Unlike Code1 and Code2, this has no length or display attribute, so validation sets no
        /// limit on it.
        /// </summary>
        public string Codes_Code3 { get; set; }

        public string TinyLogoPath { get; set; }

        public bool AutomatedPickups_Connotes { get; set; }

        public string HubName { get; set; }
        public int CarrierHubId { get; set; }
    }
}
