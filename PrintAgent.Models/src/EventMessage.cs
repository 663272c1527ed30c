/*
 * Pairs a message text with the date and time of its event.
 */
using System;

namespace PrintAgent.Models
{
    public class EventMessage
	{
        public EventMessage()
        {

        }

		public DateTime EventDT { get; set; }
		public string Message { get; set; }	
	}
}
