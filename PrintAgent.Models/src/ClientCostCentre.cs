/*
 * Holds a client's cost centre settings: identifying Ids, a markup percentage, branding and logo
 * choices, cost display, a return address and preferred carrier types. The attributes state which
 * values a form or validator requires and their maximum lengths, but assignment itself enforces
 * none of them.
 */
using System;
using System.Collections.Generic;

namespace PrintAgent.Models
{
    public class ClientCostCentre
    {
        /// <summary>
        /// Starts PreferedCarrierTypes empty so it can be added to without a null check; its
        /// entries are Carrier.CarrierTypeEnum values and follow that enum's numbering.
        /// </summary>
        public ClientCostCentre()
        {
            PreferedCarrierTypes = new List<Carrier.CarrierTypeEnum>();
        }
        /// <summary>
        /// Required on a non-nullable int never fails, because the property always holds a number,
        /// 0 by default; the same holds for the other Required decimal and bool properties here.
        /// </summary>
        [System.ComponentModel.DisplayName("Client Cost Center Id")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Int32 ClientCostCenterId { get; set; }
        [System.ComponentModel.DisplayName("Client Id")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Int32 ClientId { get; set; }
        [System.ComponentModel.DisplayName("Name")]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.ComponentModel.DataAnnotations.Required()]
        public String Name { get; set; }
        [System.ComponentModel.DisplayName("Markup Percent")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Decimal MarkupPercent { get; set; }
        [System.ComponentModel.DisplayName("Show Branding")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Boolean ShowBranding { get; set; }
        [System.ComponentModel.DisplayName("Branding Label")]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public String BrandingLabel { get; set; }
        [System.ComponentModel.DisplayName("Site Id")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Int32 SiteId { get; set; }
        [System.ComponentModel.DisplayName("Show Cost")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Boolean ShowCost { get; set; }
        [System.ComponentModel.DisplayName("Code")]
        [System.ComponentModel.DataAnnotations.StringLength(20)]
        public String Code { get; set; }
        /// <summary>
        /// Nullable, so "no template" is null rather than 0.
        /// </summary>
        [System.ComponentModel.DisplayName("Email Template Id")]
        public Nullable<Int32> EmailTemplateId { get; set; }
        [System.ComponentModel.DisplayName("Logo")]
        public byte[] Logo { get; set; }
        /// <summary>
        /// Only a flag; choosing between Logo and CompanyLogo is left to the code that reads this
        /// class.
        /// </summary>
        [System.ComponentModel.DisplayName("Use Company Logo")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Boolean UseCompanyLogo { get; set; }
        [System.ComponentModel.DisplayName("Show Return Address")]
        [System.ComponentModel.DataAnnotations.Required()]
        public Boolean ShowReturnAddress { get; set; }
        public byte[] CompanyLogo { get; set; }
        /// <summary>
        /// Limited to 1000 characters for validation, twenty times the Name limit, since it holds a
        /// whole address as one string.
        /// </summary>
        [System.ComponentModel.DisplayName("Return Address")]
        [System.ComponentModel.DataAnnotations.StringLength(1000)]
        public String ReturnAddress { get; set; }
        public List<Carrier.CarrierTypeEnum> PreferedCarrierTypes { get; set; }

        /// <summary>
        /// Nullable, so an unset asset reads as null, which is distinct from Guid.Empty.
        /// </summary>
        public Guid? LogoAssetUId { get; set; }
    }
}
