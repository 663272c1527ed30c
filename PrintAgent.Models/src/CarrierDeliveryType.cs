/*
 * Links a carrier, by CarrierId, to one named delivery type with its own Id and a Priority;
 * ToString prints the Id, carrier and type in quotes and leaves Priority out.
 */
using System;

namespace PrintAgent.Models
{
    public class CarrierDeliveryType
    {
        public CarrierDeliveryType()
        {
        }
        public int CarrierDeliveryTypeId { get; set; }
        public int CarrierId { get; set; }
        public string DeliveryType { get; set; }

        public override string ToString()
        {
            return string.Format("CarrierDeliveryTypeId='{0}', CarrierId='{1}', Type='{2}'", CarrierDeliveryTypeId, CarrierId, DeliveryType);
        }

        public int Priority { get; set; }
    }
}
