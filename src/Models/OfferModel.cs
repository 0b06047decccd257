/*
 * Display model for one offer. Linked entities appear here as text: body type, transmission and a
 * combined name. The full constructor fills every field except id, which stays 0 unless it is set
 * afterwards.
 */
using System.ComponentModel.DataAnnotations;

namespace AutoSearch.Models
{
    public class OfferModel
    {
        public int id { get; set; }
        [Display(Name = "Название")]
        public string name { get; set; }
        [Display(Name = "Цена")]
        public decimal cost { get; set; }

        [Display(Name = "Год выпуска")]
        public int productionYear { get; set; }
        [Display(Name = "Пробег")]
        public int mileage { get; set; }
        [Display(Name = "Тип кузова")]
        public string carcass { get; set; }
        [Display(Name = "Цвет")]
        public string color { get; set; }
        [Display(Name = "КПП")]
        public string transmissionType { get; set; }
        [Display(Name = "Текст объявления")]
        public string text { get; set; }
        [Display(Name = "Контактная информация")]
        public string contacts { get; set; }
        public string[] photos { get; set; }

        /// <summary>
        /// The empty constructor lets the type be created first and filled through its setters.
        /// </summary>
        public OfferModel() { }

        public OfferModel(string mark, string model, string carcass, int productionYear, string color,
            int mileage, string transmissionType, decimal cost, string[] photos, string text, string contacts)
        {
            this.carcass = carcass;
            this.productionYear = productionYear;
            this.color = color;
            this.transmissionType = transmissionType;
            this.mileage = mileage;
            this.cost = cost;
            this.text = text;
            this.contacts = contacts;
            // The caller's array is stored by reference, so later changes to that array show
            // through this model.
            this.photos = photos;
            // The name joins mark and model with a single space, so "A" and "B" give "A B".
            name = mark + " " + model;
        }
    }
}
