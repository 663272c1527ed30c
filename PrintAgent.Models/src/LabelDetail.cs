/*
 * Carries what is needed to print labels for one consignment: sender and receiver contacts,
 * carrier, cost centre, delivery flags, site and reference data, plus nested lists of package
 * items and commodities. Each Item holds one package's weight, cubic size, tracking and barcode
 * text, and each Commodity holds one goods line whose totals are worked out from unit value, unit
 * weight and count. CommoditiesText joins the commodity descriptions into one multi-line block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrintAgent.Models
{
    public class LabelDetail
    {
        public LabelDetail()
        {
            // Both lists start empty rather than null so items and commodities can be added
            // straight away; Attributes gets no such default and stays null until set.
            Items = new List<Item>();
            Commodities = new List<Commodity>();
        }

        public int Id { get; set; }
        public string ConsignmentNumber { get; set; }
        public Contact Origin { get; set; }
        public Contact Destination { get; set; }
        public List<Item> Items { get; set; }
        public List<Commodity> Commodities { get; set; }
        public bool IsSaturdayDelivery { get; set; }
        public bool IsRuralDelivery { get; set; }
        public bool IsOvernightDelivery { get; set; }
        public bool IsSignatureRequired { get; set; }
        public Carrier Carrier { get; set; }
        public string DeliveryType { get; set; }
        public DateTime CreatedAt { get; set; }
        public ClientCostCentre CostCentre { get;set; }
        public int SiteId 
        { 
            get;
            set;
        }
        public string SiteName 
        { 
            get;
            set;
        }
        public string Sort 
        { 
            get;
            set;
        }
        public int Parts 
        { 
            get;
            set;
        }
        public bool Enable1D 
        { 
            get;
            set;
        }
        public string CustomerReference 
        { 
            get;
            set;
        }
        public string AccountNumber 
        { 
            get;
            set;
        }
        public string CommoditiesText
        {
            get
            {
                // A null or empty list gives an empty string, not a lone newline.
                if (Commodities == null || !Commodities.Any())
                    return string.Empty;

                StringBuilder sb = new StringBuilder();
                foreach (var com in Commodities)
                {
                    // Each description is followed by a newline, so two commodities "Books" and
                    // "Toys" give "Books", newline, "Toys", newline; a null description adds only
                    // a newline.
                    sb.AppendLine(com.Desc);
                }
                return sb.ToString();
            }
        }
        public List<global::PrintAgent.Models.Shipping.ConsignmentAttribute> Attributes
        {
            get;
            set;
        }

        public class Item
        {
            public Item()
            {

            }

            public int ConsignmentItemId { get; set; }
            public string PackageType { get; set; }
            public string PackageName { get; set; }
            public int PartNo { get; set; }
            public decimal WeightKg { get; set; }
            public decimal Cubic { get; set; }            
            public int ExtraAddressLabels { get; set; }
            public bool IsTrackPack { get; set; }
            public string TrackingNo { get; set; }
            public string Barcode { get; set; }
            public string BarcodeText { get; set; }
            public string ServiceCode { get; set; }
            public string LabelLine1 { get; set; }
            public string LabelLine2 { get; set; }
            public bool ExtensionsArchived {get;set;}
            public string Barcode2 { get; set; }
        }

        public class Commodity
        {
            public Commodity()
            {

            }
            /// <summary>
            /// Worked out on each read rather than stored, so it follows UnitValue and Units: 2.50
            /// times 4 units gives 10.00.
            /// </summary>
            public decimal TotalValue { get { return UnitValue * Units; } }
            /// <summary>
            /// Same for weight: 1.2 kg per unit times 3 units gives 3.6 kg.
            /// </summary>
            public decimal TotalWeight { get { return UnitWeightKg * Units; } }

            public string HSTarrif { get; set; }
            public string Desc 
            { 
                get;
                set;
            }
            public string Country { get; set; }
            public decimal UnitValue { get; set; }
            public decimal UnitWeightKg { get; set; }
            public int Units { get; set; }
        }
    }
}
