/*
 * A name and value pair attached to a consignment by ConsignmentId. Name is limited to 100
 * characters for validation, Value has no length limit, and the Required mark on the int Id never
 * fails.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using PrintAgent.Models;

namespace PrintAgent.Models.Shipping
{
    public class ConsignmentAttribute
    {
        public ConsignmentAttribute()
        {
        }
        [DisplayName("Consignment Id")]
        [Required]
        public Int32 ConsignmentId { get; set; }
        [DisplayName("Name")]
        [StringLength(100)]
        [Required]
        public String Name { get; set; }
        [DisplayName("Value")]
        [Required]
        public String Value { get; set; }
    }
}
