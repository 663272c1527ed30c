/*
 * Describes a print agent registered to a site: its identity, name, printers and current
 * connection details. Data-contract attributes choose which properties are serialized, and
 * validation attributes mark required fields and cap the name length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PrintAgent.Models
{
    [DataContract]
    public class PrintAgent
    {
        public PrintAgent()
        {
            // Uses local time, not UTC, and new agents count as label printers unless changed.
            CreatedDT = DateTime.Now;
            IsLabelPrinter = true;
        }

        [DataMember(IsRequired=true)]
        [DisplayName("Id")]
        public int Id { get; set; }
        [DataMember(IsRequired = true)]
        [DisplayName("U Id")]
        [Required]
        public Guid UId { get; set; }
        [DataMember(IsRequired = true)]
        [DisplayName("Site Id")]
        [Required]
        public int SiteId { get; set; }
        [DataMember(IsRequired = true)]
        [Required]
        [StringLength(50)]
        [DisplayName("Agent Name")]
        public string AgentName { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so data-contract serialization leaves this value out.
        /// </summary>
        [DisplayName("Created D T")]
        public DateTime CreatedDT { get; set; }
        [DataMember]
        public List<PrintAgentPrinter> Printers { get; set; }
        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public string ConnectionId { get; set; }
        /// <summary>
        /// Nullable so an agent with no recorded connection time can carry null.
        /// </summary>
        [DataMember]
        public DateTime? ConnectedDT { get; set; }
        [DataMember]
        public bool IsLabelPrinter{ get; set; }
    }
}
