/*
 * Search filter for the main page. Every field is nullable, so an input left empty binds to null
 * rather than zero. Year, cost and mileage each come as a from/to pair that shares the labels "от"
 * and "до".
 */
using System.ComponentModel.DataAnnotations;

namespace AutoSearch.Models
{
    public class MainSearchModel
    {
        [Display(Name = "Марка")]
        public int? markId { get; set; }
        [Display(Name = "Модель")]
        public int? modelId { get; set; }
        [Display(Name = "от")]
        public int? yearFrom { get; set; }
        [Display(Name = "до")]
        public int? yearTo { get; set; }
        [Display(Name = "от")]
        public int? costFrom { get; set; }
        [Display(Name = "до")]
        public int? costTo { get; set; }
        [Display(Name = "от")]
        public int? mileageFrom { get; set; }
        [Display(Name = "до")]
        public int? mileageTo { get; set; }
    }
}
