/*
 * Transmission type with a name, an id and the offers that use it.
 */
namespace AutoSearch.Models
{
    using System.Collections.Generic;
    
    public class TransmissionType
    {
        public TransmissionType()
        {
            // Offers starts as an empty set, so it is never null.
            this.Offers = new HashSet<Offer>();
        }
    
        public string name { get; set; }
        public int id { get; set; }
    
        public virtual ICollection<Offer> Offers { get; set; }
    }
}
