/*
 * Carries one document for the printer with PrinterId, as text in RawDocument or bytes in
 * BinaryDocument, with an IsRawDocument flag. Every member is optional when deserializing, and
 * nothing here checks that the flag matches the filled field.
 */
using System.Runtime.Serialization;

namespace PrintAgent.Models
{
    [DataContract]
    public class PrintItem
    {
        [DataMember(IsRequired = false)]
        public int Id { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsRawDocument { get; set; }

        [DataMember(IsRequired = false)]
        public string RawDocument { get; set; }

        [DataMember(IsRequired = false)]
        public byte[] BinaryDocument { get; set; }
        
        [DataMember(IsRequired = false)]
        public int PrinterId { get; set; }
    }
}
