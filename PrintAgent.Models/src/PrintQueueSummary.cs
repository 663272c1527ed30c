/*
 * A flat row describing a queued print job for listing: consignee, connote, suburb and state, a
 * part count, when and by whom it was queued, the agent and printer names, and the print time.
 * Every member is optional on deserialization, and PrintedDT is nullable, so a row can carry no
 * print time.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    [DataContract]
    public class PrintQueueSummary
    {
        [DataMember(IsRequired = false)]
        public int Id { get; set; }

        [DataMember(IsRequired = false)]
        public string Consignee { get; set; }

        [DataMember(IsRequired = false)]
        public string Connote { get; set; }

        [DataMember(IsRequired = false)]
        public string SuburbState { get; set; }

        [DataMember(IsRequired = false)]
        public int Parts { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime QueuedDT { get; set; }

        [DataMember(IsRequired = false)]
        public string QueuedBy { get; set; }

        [DataMember(IsRequired = false)]
        public string AgentName { get; set; }

        [DataMember(IsRequired = false)]
        public string PrinterName { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? PrintedDT { get; set; }

    }
}
