/*
 * Holds one country's address settings as a serializable record: its id, name, two-letter code,
 * whether a postcode is required and a pattern string for it, and its place in lists.
 */
using System;

namespace PrintAgent.Models
{
    [Serializable]
    public class Country
    {
        public Country()
        {

        }

        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public string ISOAlpha2 { get; set; }
        public bool RequiresPostcode { get; set; }
        public string PostCodeRegEx { get; set; }
        public bool RestrictToDatabase { get; set; }
        public int ListSequence { get; set; } //sort order in lists
        public bool StatesAsAbbr { get; set; }
    }
}
