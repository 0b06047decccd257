/*
 * Short summary of one offer for list display, with a single photo string.
 */
namespace AutoSearch.Models
{
    public class OfferInListModel
    {
        public int id { get; set; }
        public decimal cost { get; set; }
        public string name { get; set; }

        public int productionYear { get; set; }

        public int mileage { get; set; }

        public string photo { get; set; }
    }
}
