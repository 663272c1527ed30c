/*
 * Turns a two-letter country code into an upper-case English country name. The lookup table behind
 * it is built on the first call with non-empty input and kept in a static field for every later
 * call. CountryName is the single public entry point. It returns empty for null or empty input,
 * fills the cache if it is still null, then tries the input first as a key and then as a stored
 * name. Callers need no set-up call, and every path ends in a non-null string.
 */
using System.Collections.Generic;

namespace PrintAgent.Models
{
    /// <summary>
    /// Holds no instance state: its one method and the cache it fills are static, so callers use
    /// the class name, and any instance created still shares the same table.
    /// </summary>
    public class GeoHelper
    {
        /// <summary>
        /// Private and written only by CountryName. It is null until the first call with non-empty
        /// input, then set once to the full table. The class never resets it or adds to it
        /// afterwards, so the table lasts for the life of the process and later calls only read it.
        /// </summary>
        private static Dictionary<string, string> countries = null;

        /// <summary>
        /// Returns the upper-case English name for a two-letter code, or empty when the input is
        /// null, empty or unknown.
        /// </summary>
        public static string CountryName(string alpha2)
        {
            // Null and empty input both map to empty, so callers never get null back.
            if (string.IsNullOrEmpty(alpha2))
                return string.Empty;

            // A null field means the table has not been built yet. It is filled on the first call
            // and reused by every later call.
            if (countries == null)
            {
                // Filled in a local table and stored in the field only when whole, so a call on
                // another thread never reads or adds to a part-filled table.
                // Dictionary.Add throws on a duplicate key, so each code may appear only once in
                // the list below.
                var countries = new Dictionary<string, string>();
                // Keys are upper-case and matched with the default case-sensitive comparer, so
                // "gb" finds nothing while "GB" gives "UNITED KINGDOM".
                countries.Add("AF", "AFGHANISTAN");
                // The Å is part of the stored name, and the value check below compares strings
                // ordinally. So "ÅLAND ISLANDS" passed in returns itself, while "ALAND ISLANDS"
                // matches neither a key nor a value and gives an empty string.
                countries.Add("AX", "ÅLAND ISLANDS");
                countries.Add("AL", "ALBANIA");
                // A code need not start with the letters of its name. "DZ" gives "ALGERIA", while
                // "AL" gives "ALBANIA"; likewise "DE" gives "GERMANY" and "CH" gives "SWITZERLAND"
                // further down.
                countries.Add("DZ", "ALGERIA");
                countries.Add("AS", "AMERICAN SAMOA");
                countries.Add("AD", "ANDORRA");
                countries.Add("AO", "ANGOLA");
                countries.Add("AI", "ANGUILLA");
                countries.Add("AQ", "ANTARCTICA");
                countries.Add("AG", "ANTIGUA AND BARBUDA");
                countries.Add("AR", "ARGENTINA");
                countries.Add("AM", "ARMENIA");
                countries.Add("AW", "ARUBA");
                countries.Add("AU", "AUSTRALIA");
                countries.Add("AT", "AUSTRIA");
                countries.Add("AZ", "AZERBAIJAN");
                countries.Add("BS", "BAHAMAS");
                countries.Add("BH", "BAHRAIN");
                countries.Add("BD", "BANGLADESH");
                countries.Add("BB", "BARBADOS");
                countries.Add("BY", "BELARUS");
                countries.Add("BE", "BELGIUM");
                countries.Add("BZ", "BELIZE");
                countries.Add("BJ", "BENIN");
                countries.Add("BM", "BERMUDA");
                countries.Add("BT", "BHUTAN");
                countries.Add("BO", "BOLIVIA");
                countries.Add("BA", "BOSNIA AND HERZEGOVINA");
                countries.Add("BW", "BOTSWANA");
                countries.Add("BV", "BOUVET ISLAND");
                countries.Add("BR", "BRAZIL");
                // Entries run in order of name rather than code, which is why "IO" sits among the
                // B names. The order has no effect on lookups, but it makes an entry easy to find
                // when the list is edited.
                countries.Add("IO", "BRITISH INDIAN OCEAN TERRITORY");
                countries.Add("BN", "BRUNEI DARUSSALAM");
                countries.Add("BG", "BULGARIA");
                countries.Add("BF", "BURKINA FASO");
                countries.Add("BI", "BURUNDI");
                countries.Add("KH", "CAMBODIA");
                countries.Add("CM", "CAMEROON");
                countries.Add("CA", "CANADA");
                countries.Add("CV", "CAPE VERDE");
                countries.Add("KY", "CAYMAN ISLANDS");
                countries.Add("CF", "CENTRAL AFRICAN REPUBLIC");
                countries.Add("TD", "CHAD");
                countries.Add("CL", "CHILE");
                countries.Add("CN", "CHINA");
                countries.Add("CX", "CHRISTMAS ISLAND");
                // Parentheses are part of the stored name, so a name check needs them. "COCOS
                // (KEELING) ISLANDS" returns itself, while "COCOS ISLANDS" gives an empty string.
                countries.Add("CC", "COCOS (KEELING) ISLANDS");
                countries.Add("CO", "COLOMBIA");
                countries.Add("KM", "COMOROS");
                countries.Add("CG", "CONGO");
                // Names in this "NAME, QUALIFIER" form must be matched word for word, comma
                // included. "DEMOCRATIC REPUBLIC OF THE CONGO" is not a stored value and returns
                // empty, though the code "CD" still gives this name.
                countries.Add("CD", "CONGO, THE DEMOCRATIC REPUBLIC OF THE");
                countries.Add("CK", "COOK ISLANDS");
                countries.Add("CR", "COSTA RICA");
                // Both the Ô and the straight apostrophe are compared exactly. Input typed with a
                // plain O or a curly apostrophe fails the value check and gives an empty string.
                countries.Add("CI", "CÔTE D'IVOIRE");
                countries.Add("HR", "CROATIA");
                countries.Add("CU", "CUBA");
                countries.Add("CY", "CYPRUS");
                countries.Add("CZ", "CZECH REPUBLIC");
                countries.Add("DK", "DENMARK");
                countries.Add("DJ", "DJIBOUTI");
                countries.Add("DM", "DOMINICA");
                countries.Add("DO", "DOMINICAN REPUBLIC");
                countries.Add("EC", "ECUADOR");
                countries.Add("EG", "EGYPT");
                countries.Add("SV", "EL SALVADOR");
                countries.Add("GQ", "EQUATORIAL GUINEA");
                countries.Add("ER", "ERITREA");
                countries.Add("EE", "ESTONIA");
                countries.Add("ET", "ETHIOPIA");
                countries.Add("FK", "FALKLAND ISLANDS (MALVINAS)");
                countries.Add("FO", "FAROE ISLANDS");
                countries.Add("FJ", "FIJI");
                countries.Add("FI", "FINLAND");
                countries.Add("FR", "FRANCE");
                countries.Add("GF", "FRENCH GUIANA");
                countries.Add("PF", "FRENCH POLYNESIA");
                countries.Add("TF", "FRENCH SOUTHERN TERRITORIES");
                countries.Add("GA", "GABON");
                countries.Add("GM", "GAMBIA");
                countries.Add("GE", "GEORGIA");
                countries.Add("DE", "GERMANY");
                countries.Add("GH", "GHANA");
                countries.Add("GI", "GIBRALTAR");
                countries.Add("GR", "GREECE");
                countries.Add("GL", "GREENLAND");
                countries.Add("GD", "GRENADA");
                countries.Add("GP", "GUADELOUPE");
                countries.Add("GU", "GUAM");
                countries.Add("GT", "GUATEMALA");
                countries.Add("GG", "GUERNSEY");
                countries.Add("GN", "GUINEA");
                countries.Add("GW", "GUINEA-BISSAU");
                countries.Add("GY", "GUYANA");
                countries.Add("HT", "HAITI");
                countries.Add("HM", "HEARD ISLAND AND MCDONALD ISLANDS");
                countries.Add("VA", "HOLY SEE (VATICAN CITY STATE)");
                countries.Add("HN", "HONDURAS");
                countries.Add("HK", "HONG KONG");
                countries.Add("HU", "HUNGARY");
                countries.Add("IS", "ICELAND");
                countries.Add("IN", "INDIA");
                countries.Add("ID", "INDONESIA");
                countries.Add("IR", "IRAN, ISLAMIC REPUBLIC OF");
                countries.Add("IQ", "IRAQ");
                countries.Add("IE", "IRELAND");
                countries.Add("IM", "ISLE OF MAN");
                countries.Add("IL", "ISRAEL");
                countries.Add("IT", "ITALY");
                countries.Add("JM", "JAMAICA");
                countries.Add("JP", "JAPAN");
                countries.Add("JE", "JERSEY");
                countries.Add("JO", "JORDAN");
                countries.Add("KZ", "KAZAKHSTAN");
                countries.Add("KE", "KENYA");
                countries.Add("KI", "KIRIBATI");
                // These two entries store short names. So "NORTH KOREA" or "SOUTH KOREA" passed in
                // returns itself, while a longer formal name is not stored and gives an empty
                // string.
                countries.Add("KP", "NORTH KOREA");
                countries.Add("KR", "SOUTH KOREA");
                countries.Add("KW", "KUWAIT");
                countries.Add("KG", "KYRGYZSTAN");
                countries.Add("LA", "LAO PEOPLE'S DEMOCRATIC REPUBLIC");
                countries.Add("LV", "LATVIA");
                countries.Add("LB", "LEBANON");
                countries.Add("LS", "LESOTHO");
                countries.Add("LR", "LIBERIA");
                countries.Add("LY", "LIBYAN ARAB JAMAHIRIYA");
                countries.Add("LI", "LIECHTENSTEIN");
                countries.Add("LT", "LITHUANIA");
                countries.Add("LU", "LUXEMBOURG");
                countries.Add("MO", "MACAO");
                countries.Add("MK", "MACEDONIA, THE FORMER YUGOSLAV REPUBLIC OF");
                countries.Add("MG", "MADAGASCAR");
                countries.Add("MW", "MALAWI");
                countries.Add("MY", "MALAYSIA");
                countries.Add("MV", "MALDIVES");
                countries.Add("ML", "MALI");
                countries.Add("MT", "MALTA");
                countries.Add("MH", "MARSHALL ISLANDS");
                countries.Add("MQ", "MARTINIQUE");
                countries.Add("MR", "MAURITANIA");
                countries.Add("MU", "MAURITIUS");
                countries.Add("YT", "MAYOTTE");
                countries.Add("MX", "MEXICO");
                countries.Add("FM", "MICRONESIA, FEDERATED STATES OF");
                countries.Add("MD", "MOLDOVA, REPUBLIC OF");
                countries.Add("MC", "MONACO");
                countries.Add("MN", "MONGOLIA");
                countries.Add("ME", "MONTENEGRO");
                countries.Add("MS", "MONTSERRAT");
                countries.Add("MA", "MOROCCO");
                countries.Add("MZ", "MOZAMBIQUE");
                countries.Add("MM", "MYANMAR");
                countries.Add("NA", "NAMIBIA");
                countries.Add("NR", "NAURU");
                countries.Add("NP", "NEPAL");
                countries.Add("NL", "NETHERLANDS");
                // "AN" stays in the table, so labels addressed with this code still resolve to a
                // name.
                countries.Add("AN", "NETHERLANDS ANTILLES");
                countries.Add("NC", "NEW CALEDONIA");
                countries.Add("NZ", "NEW ZEALAND");
                countries.Add("NI", "NICARAGUA");
                countries.Add("NE", "NIGER");
                countries.Add("NG", "NIGERIA");
                countries.Add("NU", "NIUE");
                countries.Add("NF", "NORFOLK ISLAND");
                countries.Add("MP", "NORTHERN MARIANA ISLANDS");
                countries.Add("NO", "NORWAY");
                countries.Add("OM", "OMAN");
                countries.Add("PK", "PAKISTAN");
                countries.Add("PW", "PALAU");
                countries.Add("PS", "PALESTINIAN TERRITORY, OCCUPIED");
                countries.Add("PA", "PANAMA");
                countries.Add("PG", "PAPUA NEW GUINEA");
                countries.Add("PY", "PARAGUAY");
                countries.Add("PE", "PERU");
                countries.Add("PH", "PHILIPPINES");
                countries.Add("PN", "PITCAIRN");
                countries.Add("PL", "POLAND");
                countries.Add("PT", "PORTUGAL");
                countries.Add("PR", "PUERTO RICO");
                countries.Add("QA", "QATAR");
                // The same accent rule applies here. "RE" gives "RÉUNION", and passing "RÉUNION"
                // returns it unchanged, but "REUNION" gives an empty string.
                countries.Add("RE", "RÉUNION");
                countries.Add("RO", "ROMANIA");
                countries.Add("RU", "RUSSIAN FEDERATION");
                countries.Add("RW", "RWANDA");
                countries.Add("BL", "SAINT BARTHÉLEMY");
                countries.Add("SH", "SAINT HELENA");
                countries.Add("KN", "SAINT KITTS AND NEVIS");
                countries.Add("LC", "SAINT LUCIA");
                countries.Add("MF", "SAINT MARTIN");
                countries.Add("PM", "SAINT PIERRE AND MIQUELON");
                countries.Add("VC", "SAINT VINCENT AND THE GRENADINES");
                countries.Add("WS", "SAMOA");
                countries.Add("SM", "SAN MARINO");
                countries.Add("ST", "SAO TOME AND PRINCIPE");
                countries.Add("SA", "SAUDI ARABIA");
                countries.Add("SN", "SENEGAL");
                countries.Add("RS", "SERBIA");
                countries.Add("SC", "SEYCHELLES");
                countries.Add("SL", "SIERRA LEONE");
                countries.Add("SG", "SINGAPORE");
                countries.Add("SK", "SLOVAKIA");
                countries.Add("SI", "SLOVENIA");
                countries.Add("SB", "SOLOMON ISLANDS");
                countries.Add("SO", "SOMALIA");
                countries.Add("ZA", "SOUTH AFRICA");
                countries.Add("GS", "SOUTH GEORGIA AND THE SOUTH SANDWICH ISLANDS");
                countries.Add("ES", "SPAIN");
                countries.Add("LK", "SRI LANKA");
                countries.Add("SD", "SUDAN");
                countries.Add("SR", "SURINAME");
                countries.Add("SJ", "SVALBARD AND JAN MAYEN");
                countries.Add("SZ", "SWAZILAND");
                countries.Add("SE", "SWEDEN");
                countries.Add("CH", "SWITZERLAND");
                countries.Add("SY", "SYRIAN ARAB REPUBLIC");
                countries.Add("TW", "TAIWAN, PROVINCE OF CHINA");
                countries.Add("TJ", "TAJIKISTAN");
                countries.Add("TZ", "TANZANIA, UNITED REPUBLIC OF");
                countries.Add("TH", "THAILAND");
                countries.Add("TL", "TIMOR-LESTE");
                countries.Add("TG", "TOGO");
                countries.Add("TK", "TOKELAU");
                countries.Add("TO", "TONGA");
                countries.Add("TT", "TRINIDAD AND TOBAGO");
                countries.Add("TN", "TUNISIA");
                countries.Add("TR", "TURKEY");
                countries.Add("TM", "TURKMENISTAN");
                countries.Add("TC", "TURKS AND CAICOS ISLANDS");
                countries.Add("TV", "TUVALU");
                countries.Add("UG", "UGANDA");
                countries.Add("UA", "UKRAINE");
                countries.Add("AE", "UNITED ARAB EMIRATES");
                // Only listed codes are keys. "GB" gives "UNITED KINGDOM", while "UK" is neither a
                // key nor a stored name and gives an empty string; "US" and "USA" on the next line
                // split the same way.
                countries.Add("GB", "UNITED KINGDOM");
                countries.Add("US", "UNITED STATES");
                countries.Add("UM", "UNITED STATES MINOR OUTLYING ISLANDS");
                countries.Add("UY", "URUGUAY");
                countries.Add("UZ", "UZBEKISTAN");
                countries.Add("VU", "VANUATU");
                countries.Add("VE", "VENEZUELA, BOLIVARIAN REPUBLIC OF");
                countries.Add("VN", "VIET NAM");
                countries.Add("VG", "VIRGIN ISLANDS, BRITISH");
                countries.Add("VI", "VIRGIN ISLANDS, U.S.");
                countries.Add("WF", "WALLIS AND FUTUNA");
                countries.Add("EH", "WESTERN SAHARA");
                countries.Add("YE", "YEMEN");
                countries.Add("ZM", "ZAMBIA");
                countries.Add("ZW", "ZIMBABWE");
                // "TP" sits alongside "TL", so both codes resolve, each to its own name.
                countries.Add("TP", "EAST TIMOR");
                // The class name is needed here because the local countries hides the static field
                // inside this block. Once the block closes, the bare name refers to the field
                // again, so the lookups below read the stored table. If two first calls run at
                // once, each may build its own table, and the later assignment replaces the
                // earlier one; both tables hold the same entries.
                GeoHelper.countries = countries;
            }
            // A known code maps to its name, for example "NZ" gives "NEW ZEALAND".
            if (countries.ContainsKey(alpha2))
                return countries[alpha2];
            // Input that already equals a stored name exactly, such as "FRANCE", is returned
            // unchanged. This lets a field hold either a code or a full name. The value scan is
            // linear over the whole table.
            if (countries.ContainsValue(alpha2))
                return alpha2;
            // Anything else, including lower-case or mixed-case names, gives an empty string
            // rather than an error.
            return string.Empty;
        }
    }
}
