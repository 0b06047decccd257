/*
 * Shows an upload form and, on a valid post, passes the posted file to DataLoader. It then
 * redirects back with success=true, which makes the GET action show a confirmation message.
 */
using System;
using System.Web;
using System.Web.Mvc;
using AutoSearch.Models;
using AutoSearch.Classes;

namespace AutoSearch.Controllers
{
    public class LoadController : Controller
    {
        // GET: /Load/

        public ActionResult Index(bool? success)
        {
            if (success == true)
            {
                ViewBag.Message = "Данные успешно загружены";
            }

            return View();
        }

        [HttpPost]
        public ActionResult Index(FileCSVModel model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            DataLoader data = new DataLoader();

            data.LoadData(model.dataFile);

            // Because the post ends in a redirect, refreshing the browser repeats only the GET and
            // not the upload.
            return RedirectToAction("Index", new { success = "true" });
        }

    }
}
