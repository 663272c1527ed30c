/*
 * Describes one printer attached to a print agent: its path, label type, orientation, rotation and
 * flags. The enum properties convert to and from int Ids, and only those Ids are DataMembers, so
 * only the numbers cross serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PrintAgent.Models
{
    [DataContract]
    public class PrintAgentPrinter
    {
        [DataMember(IsRequired = true)]
        [DisplayName("Id")]
        [Required]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        [DisplayName("Print Agent Id")]
        [Required]
        public int PrintAgentId { get; set; }

        /// <summary>
        /// A missing Name is accepted when deserializing, since IsRequired is false, but the
        /// Required attribute fails validation when it is null or empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        [DisplayName("Name")]
        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [DisplayName("Printer Path")]
        [Required]
        [StringLength(1000)]
        public string PrinterPath { get; set; }

        [DataMember(IsRequired = true)]
        [DisplayName("Label Type Id")]
        [Required]
        public int LabelTypeId { get; set; }

        /// <summary>
        /// Has no DataMember, so serializers that honour DataContract skip it; the cast does not
        /// check the Id, so an Id of 0 returns an unnamed value because the members start at 1.
        /// </summary>
        public LabelTypeEnum LabelType
        {
            get
            {
                return (LabelTypeEnum) LabelTypeId;
            }
            set
            {
                LabelTypeId = (int)value;
            }
        }

        public enum LabelTypeEnum
        {
            EPL_LP2844 = 1,
            EPL_INTERMEC = 2,
            ZPL_GK420D = 3,
            PNG = 4,
            PDF = 5,
            A5A4 = 6,
        }

        [DataMember(IsRequired = true)]
        [DisplayName("Is Local Printer")]
        [Required]
        public bool IsLocalPrinter { get; set; }

        /// <summary>
        /// Optional, so a printer sent without it keeps 0, which casts to Landscape.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int OrientationId { get; set; }

        public OrientationEnum Orientation
        {
            get
            {
                return (OrientationEnum)OrientationId;
            }
            set
            {
                OrientationId = (int)value;
            }
        }
        public enum OrientationEnum
        {
            Landscape = 0,
            Potrait = 1,
        }

        [DataMember(IsRequired = false)]
        public bool Rotate { get; set; }

        /// <summary>
        /// These four have no DataMember, so DataContract serialization leaves them out; they hold
        /// values only when code sets them directly.
        /// </summary>
        public string SiteAgentPrinterName { get; set; }
        public string AgentPrinterName { get; set; }
        public bool IsOnline { get; set; }
        public int SiteId { get; set; }
        [DataMember(IsRequired = false)]
        public bool IsLabelPrinter { get; set; }
    }
}
