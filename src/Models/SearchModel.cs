/*
 * Selection data for marks and models. Each entry pairs an id and a name with a count.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AutoSearch.Models
{
    /// <summary>
    /// A single entry type serves for both marks and models.
    /// </summary>
    public class MarkAndModelWithCount
    {
        public int id { get; set; }
        public string name { get; set; }
        public int count { get; set; }
    }

    public class SearchModel
    {
        [Display(Name = "Выбор марки")]
        public List<List<MarkAndModelWithCount>> marks { get; set; }

        [Display(Name = "Выбор модели")]
        public List<List<MarkAndModelWithCount>> models { get; set; }
    }
}
