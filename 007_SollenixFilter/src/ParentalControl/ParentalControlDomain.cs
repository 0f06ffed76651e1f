/*
 * A domain name paired with a flag marking it as white-listed.
 */
using Sollenix.Commons.Lang;
using Sollenix.Filter.Rules;

namespace Sollenix.Filter.ParentalControl
{
    public class ParentalControlDomain 
    {
        public string Domain { get; set; }

        public bool IsWhitelisted { get; set; }
    }
}
