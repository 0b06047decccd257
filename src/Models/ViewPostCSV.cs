/*
 * Holds the form model for uploading a CSV file and the model for one parsed offer row from it.
 * The constructor takes most fields already typed, but mileage and photos arrive as raw text and
 * are converted here. The Required attributes drive validation, and photos is the only optional
 * field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using AutoSearch.Classes;

namespace AutoSearch.Models
{
    public class FileCSVModel
    {
        [Display(Name = "Файл с данными")]
        [Required]
        public HttpPostedFileBase dataFile { get; set; }
    }

    public class CSVDataModel
    {
        [Required]
        public String id { get; set; }
        [Required]
        public string mark { get; set; }
        [Required]
        public string model { get; set; }
        [Required]
        public string carcass { get; set; }
        /// <summary>
        /// Nullable with Required, so a missing year fails validation instead of becoming 0.
        /// </summary>
        [Required]
        public int? productionYear { get; set; }
        [Required]
        public string color { get; set; }
        [Required]
        public int? mileage { get; set; }

        [Required]
        public string transmissionType { get; set; }
        [Required]
        public decimal? cost { get; set; }

        public string[] photos { get; set; }
        [Required]
        public string text { get; set; }
        [Required]
        public string contacts { get; set; }

        public CSVDataModel()
        {
        }

        /// <summary>
        /// The id is not set here, so callers must assign it afterwards to pass validation.
        /// </summary>
        public CSVDataModel(String mark, String model, String carcass, int? productionYear, String color,
            String mileage, String transmissionType, decimal? cost, String photos, String text, String contacts)
        {
            this.mark = mark;
            this.model = model;
            this.carcass = carcass;
            this.productionYear = productionYear;
            this.color = color;

            this.transmissionType = transmissionType;

            this.mileage =
                Classes.GenericParser.GetNumberFromString(mileage);

            this.cost = cost;

            this.text = text;
            this.contacts = contacts;

            // For example, "a.jpg, b.jpg,a.jpg" gives ["a.jpg", "b.jpg"], while a null or empty
            // string leaves photos null rather than an empty array.
            this.photos = string.IsNullOrEmpty(photos) ? null : photos.Split(',').Select(a=>a.Trim()).Distinct().ToArray();
        }
    }
}
