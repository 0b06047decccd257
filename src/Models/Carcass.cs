/*
 * Entity for a body type with a name and the offers that use it. The constructor starts Offers as
 * an empty set, so callers can add to it without a null check.
 */
namespace AutoSearch.Models
{
    using System.Collections.Generic;
    
    public class Carcass
    {
        public Carcass()
        {
            this.Offers = new HashSet<Offer>();
        }
    
        public int id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<Offer> Offers { get; set; }
    }
}
