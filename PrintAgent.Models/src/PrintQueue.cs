/*
 * Describes one print job queued for a print agent: the printer and agent, an optional
 * consignment, the kind of print, parameters, creation and print times, file bytes and label
 * settings. Label type and orientation reuse PrintAgentPrinter's enums, so a job's LabelTypeId and
 * OrientationId use the same numbers as a printer's. Each enum property only converts its int Id,
 * and the Id is what is serialized.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    [DataContract]
    public class PrintQueue
    {
        /// <summary>
        /// Each DataMember in this class has IsRequired set to false, so any field may be missing
        /// from incoming data; Required on int and DateTime values never fails, because those types
        /// always hold a value.
        /// </summary>
        [DataMember(IsRequired = false)]
        [DisplayName("Id")]
        [Required]
        public int Id { get; set; }

        [DataMember(IsRequired = false)]
        [DisplayName("Printer")]
        [Required]
        public int PrinterId { get; set; }

        [DataMember(IsRequired = false)]
        [DisplayName("Print Agent Id")]
        [Required]
        public int PrintAgentId { get; set; }

        /// <summary>
        /// Nullable, so a job with no consignment carries null rather than 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        [DisplayName("Consignment Id")]
        public int? ConsignmentId { get; set; }

        [DataMember(IsRequired = false)]
        [DisplayName("Print Type Id")]
        [Required]
        public int PrintTypeId { get; set; }

        /// <summary>
        /// An absent PrintTypeId stays 0 and casts to an unnamed PrintTypeEnum value, since the
        /// members start at 1.
        /// </summary>
        public PrintTypeEnum PrintType
        {
            get
            {
                return (PrintTypeEnum) PrintTypeId;
            }
            set
            {
                PrintTypeId = (int)value;
            }
        }

        public enum PrintTypeEnum
        {
            Labels = 1, 
            AddressLabel = 2,
            PDF = 3,
        }

        [DataMember(IsRequired = false)]
        [DisplayName("Params")]
        public string Params { get; set; }

        [DataMember(IsRequired = false)]
        [DisplayName("Created D T")]
        [Required]
        public DateTime CreatedDT { get; set; }

        /// <summary>
        /// Nullable, so a job with no print time set reads as null rather than DateTime.MinValue.
        /// </summary>
        [DataMember(IsRequired = false)]
        [DisplayName("Printed D T")]
        public DateTime? PrintedDT { get; set; }

        [DataMember(IsRequired = false)]
        public byte[] FileBinary { get; set; }

        [DataMember(IsRequired = false)]
        public string ConsignmentNumber { get; set; }

        [DataMember(IsRequired = false)]
        public int CarrierId { get; set; }

        [DataMember(IsRequired = false)]
        public int SiteId { get; set; }

        [DataMember(IsRequired = false)]
        public int LabelTypeId { get; set; }

        /// <summary>
        /// Casting through PrintAgentPrinter.LabelTypeEnum means a job's LabelTypeId of 3 and a
        /// printer's LabelTypeId of 3 both read as ZPL_GK420D.
        /// </summary>
        public PrintAgentPrinter.LabelTypeEnum LabelType
        {
            get
            {
                return (PrintAgentPrinter.LabelTypeEnum)LabelTypeId;
            }
            set
            {
                LabelTypeId = (int)value;
            }
        }

        [DataMember(IsRequired = false)]
        public int OrientationId { get; set; }

        /// <summary>
        /// Reads as Landscape when OrientationId is missing, because Landscape is 0.
        /// </summary>
        public PrintAgentPrinter.OrientationEnum Orientation
        {
            get
            {
                return (PrintAgentPrinter.OrientationEnum)OrientationId;
            }
            set
            {
                OrientationId = (int)value;
            }
        }

        [DataMember(IsRequired = false)]
        public bool Rotate { get; set; }
    }
}
