/*
 * Offer record with its scalar columns plus linked body type, transmission type, car model and
 * photos. The constructor starts the photo collection empty, so a new offer never has a null photo
 * set.
 */
namespace AutoSearch.Models
{
    using System.Collections.Generic;
    
    public class Offer
    {
        public Offer()
        {
            // A HashSet keeps the collection non-null until photos are added.
            this.OfferPhotoes = new HashSet<OfferPhoto>();
        }
    
        public int id { get; set; }
        public int modelId { get; set; }
        public int carcassId { get; set; }
        public int transmissionTypeId { get; set; }
        public int productionYear { get; set; }
        public string color { get; set; }
        public int mileage { get; set; }
        public decimal cost { get; set; }
        public string text { get; set; }
        public string contacts { get; set; }
        /// <summary>
        /// The mark id is kept on the offer as well as being reachable through Model.
        /// </summary>
        public int markId { get; set; }
    
        /// <summary>
        /// Navigation properties are virtual so a derived type can override them.
        /// </summary>
        public virtual Carcass Carcass { get; set; }
        public virtual TransmissionType TransmissionType { get; set; }
        public virtual ICollection<OfferPhoto> OfferPhotoes { get; set; }
        public virtual Model Model { get; set; }
    }
}
