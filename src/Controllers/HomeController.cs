/*
 * Builds the home page's car-mark dropdown: it reads every mark's id and name from the database,
 * turns each into a select-list item, and hands the list to the view through ViewData under the
 * "marks" key.
 */
using AutoSearch.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace AutoSearch.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
           
            List<SelectListItem> selectListItems;
            // The first ToList ends the database query, so converting id to a string runs in
            // memory on rows already loaded, before the context is disposed.
            using (AutoEntities db = new AutoEntities()) 
            {

                //запрашиваем марки авто которые есть в бд
                selectListItems = db.Marks.Select(a => new
                {
                    id = a.id,
                    name = a.name
                }).ToList()
                .Select(a => new SelectListItem()
                {
                    Value = a.id.ToString(),
                    Text = a.name,
                })
                .ToList();

                ViewData["marks"] = selectListItems;

            }

            return View();
        }
    }
}
