using System.Collections.Generic;
using System.Linq;

namespace ListwarePlus
{
    /// <summary>
    /// Recognises input columns by their header names.
    /// </summary>
    public static class AutoDetectInputs
    {
        /// <summary>
        /// Lower-case header names that each field may go by, keyed by the lower-case field name.
        /// </summary>
        public static Dictionary<string, string[]> variationDictionary = new Dictionary<string, string[]>
        {
            { "recno", new[] { "recno", "recid", "recordid", "record id", "record_id", "id" } },
            { "fullname", new[] { "fullname", "full name", "full_name", "name" } },
            { "addressline1", new[] { "addressline1", "address line 1", "address1", "address", "street" } },
            { "city", new[] { "city", "town" } },
            { "state", new[] { "state", "province", "region" } },
            { "postalcode", new[] { "postalcode", "postal code", "postal", "zip", "zipcode", "zip code", "postcode" } },
            { "phone", new[] { "phone", "phonenumber", "phone number", "telephone" } },
            { "email", new[] { "email", "emailaddress", "email address", "e-mail" } },
            { "country", new[] { "country", "countrycode", "country code" } }
        };

        /// <summary>
        /// Output field names, lower case and without "MD_", mapped to the area name that the
        /// delta counts and the charts use.
        /// </summary>
        public static Dictionary<string, string> Standardize = new Dictionary<string, string>
        {
            { "namefull", "NameFull" },
            { "namefirst", "NameFirst" },
            { "namelast", "NameLast" },
            { "addressline1", "AddressLine1" },
            { "city", "City" },
            { "state", "State" },
            { "postalcode", "PostalCode" },
            { "phone", "Phone" },
            { "email", "Email" }
        };

        /// <summary>
        /// Maps header fields to the service input fields they hold. Each input field takes the
        /// first header field that is one of its variations and not taken yet.
        /// </summary>
        public static Dictionary<string, string> DetectInputs(IEnumerable<string> headerFields, string[] inputColumns)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (string field in inputColumns)
            {
                string[] variations;
                if (!variationDictionary.TryGetValue(field.ToLower(), out variations)) { continue; }
                string header = headerFields.FirstOrDefault(h => !map.ContainsKey(h) && variations.Contains(h.Trim().ToLower()));
                if (header != null)
                {
                    map[header] = field;
                }
            }
            return map;
        }
    }
}
