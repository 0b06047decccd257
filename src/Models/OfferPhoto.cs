/*
 * Links one photo string to an offer through offerId.
 */
namespace AutoSearch.Models
{
    public class OfferPhoto
    {
        public int offerId { get; set; }
        public string photo { get; set; }
    
        public virtual Offer Offer { get; set; }
    }
}
