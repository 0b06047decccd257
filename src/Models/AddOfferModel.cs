/*
 * Form model for creating an offer. Each field a user enters carries a Russian label and a Russian
 * error message that validation shows when the field is left out. The text fields also have a
 * length limit. The ids chosen from lists and the photo links are bound from the same form.
 */
using System.ComponentModel.DataAnnotations;

namespace AutoSearch.Models
{
    public class AddOfferModel
    {
        public int id { get; set; }
        /// <summary>
        /// Mark and model are stored as separate ids, so the form has to supply both.
        /// </summary>
        [Required(ErrorMessage ="Не выбрана марка")]
        [Display(Name = "Марка")]
        public int markId { get; set; }
        [Required(ErrorMessage = "Не выбрана модель")]
        [Display(Name = "Модель")]
        public int modelId { get; set; }
        [Required(ErrorMessage = "Не указан год выпуска")]
        [Display(Name = "Год выпуска")]
        public int productionYear { get; set; }
        [Required(ErrorMessage = "Не указан пробег")]
        [Display(Name ="Пробег (км)")]
        public int mileage { get; set; }
        [Display(Name = "Цвет")]
        [Required(ErrorMessage ="Не указан цвет")]
        [StringLength(128, ErrorMessage ="Длина поля не должна превышать 128 символов")]
        public string color { get; set; }
        [Display(Name = "Тип кузова")]
        [Required(ErrorMessage ="Не указан тип кузова")]
        public int carcassId { get; set; }
        [Required(ErrorMessage = "Не укзаан тип КПП")]
        [Display(Name = "Тип КПП")]
        public int transmissionTypeId { get; set; }
        [Required(ErrorMessage = "Не указана цена")]
        [Display(Name = "Цена (р.)")]
        public decimal cost { get; set; }

        [Required(ErrorMessage = "Не указаны контактные даные")]
        [Display(Name = "Контактные данные")]
        [StringLength(256, ErrorMessage = "Длина поля не должна превышать 256 символов")]
        public string contacts { get; set; }
        /// <summary>
        /// Offer text may be up to 4000 characters, far longer than the 256 allowed for contacts.
        /// </summary>
        [StringLength(4000, ErrorMessage = "Длина поля не должна превышать 4000 символов")]
        [Display(Name = "Текст")]
        [Required(ErrorMessage ="Введите текст объявления")]
        public string text { get; set; }
        /// <summary>
        /// Photo links have no validation attributes, so the array may be null or empty when the
        /// offer is submitted.
        /// </summary>
        [Display(Name = "Ссылки на фотографии")]
        public string[] photoes { get; set; }
    }
}
