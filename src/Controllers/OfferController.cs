/*
 * Serves car-sale offers over ASP.NET MVC: a details page for one offer, an add form with its GET
 * and POST actions, a lookup of models for one mark, and a success page. Each action opens its own
 * AutoEntities context in a using block and disposes of it before the action returns. The add
 * form's dropdowns come from lookup tables and reach the view through ViewData. GetModels supplies
 * the models of a single mark. A valid post saves the offer with its photos and redirects to
 * Success.
 */
using AutoSearch.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;

namespace AutoSearch.Controllers
{
    public class OfferController : Controller
    {
        public ActionResult Details(int id)
        {
            using(AutoEntities db = new AutoEntities())
            {
                // SingleOrDefault yields null when no offer has this id, which leads to the
                // NotFound view, and throws if more than one row matches.
                Offer row = db.Offers.SingleOrDefault(a => a.id == id);

                if (row == null)
                    return View("NotFound");

                // Navigations such as Model.Mark and OfferPhotoes are read here, inside the using
                // block, while the context is still open. An offer without photos passes null
                // rather than an empty array.
                OfferModel model = new OfferModel(row.Model.Mark.name, row.Model.name, row.Carcass.name, row.productionYear, row.color, row.mileage,
                    row.TransmissionType.name, row.cost, row.OfferPhotoes.Any() ? row.OfferPhotoes.Select(a=>a.photo).ToArray() : null, row.text, row.contacts);

                return View(model);
            }
        }

        [HttpGet]
        public ActionResult Add()
        {
            using(AutoEntities db = new AutoEntities())
            {
                // The first ToList runs the query into IdNamePair objects, so the id is turned
                // into text only afterwards, in memory.
                List<SelectListItem> marks = db.Marks.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                    .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                List<SelectListItem> carcasses = db.Carcasses.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                    .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                List<SelectListItem> transmissionTypes = db.TransmissionTypes.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                    .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                // No "models" entry is set on GET, since no mark is chosen yet; GetModels returns
                // those models for a given mark.
                ViewData["marks"] = marks;
                ViewData["carcasses"] = carcasses;
                ViewData["transmissionTypes"] = transmissionTypes;
            }

            return View();
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Add(AddOfferModel model)
        {
            // ViewData does not carry over from the GET, so an invalid post rebuilds every list.
            // Only marks and models flag the posted ids as Selected; carcasses and transmission
            // types do not.
            if(!ModelState.IsValid)
            {
                using(AutoEntities db = new AutoEntities())
                {
                    List<SelectListItem> marks = db.Marks.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                        .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name, Selected = a.id == model.markId }).ToList();

                    // Models are filtered by the posted markId, so an unknown mark gives an empty
                    // list.
                    List<SelectListItem> models = db.Models.Where(a => a.markId == model.markId).Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                        .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name, Selected = a.id == model.modelId }).ToList();

                    List<SelectListItem> carcasses = db.Carcasses.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                        .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                    List<SelectListItem> transmissionTypes = db.TransmissionTypes.Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                        .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                    ViewData["carcasses"] = carcasses;
                    ViewData["transmissionTypes"] = transmissionTypes;
                    ViewData["marks"] = marks;
                    ViewData["models"] = models;
                }

                return View(model);
            }
            else
            {
                using(AutoEntities db = new AutoEntities())
                {
                    Offer offer = new Offer();
                    offer.markId = model.markId;
                    offer.modelId = model.modelId;
                    offer.cost = model.cost;
                    offer.productionYear = model.productionYear;
                    offer.mileage = model.mileage;
                    offer.color = model.color;
                    offer.carcassId = model.carcassId;
                    offer.transmissionTypeId = model.transmissionTypeId;
                    offer.text = model.text;
                    offer.contacts = model.contacts;

                    // Blank entries and repeated paths are dropped, so each non-empty photo path
                    // is stored once; a post with no photo fields stores none.
                    var photoes = (model.photoes ?? new string[0]).Where(a => !String.IsNullOrEmpty(a)).Distinct();

                    // The offer is added before its photos are attached, and the single
                    // SaveChanges call below writes the offer and its photos together.
                    db.Offers.Add(offer);

                    foreach (var photo in photoes)
                        offer.OfferPhotoes.Add(new OfferPhoto() { photo = photo });

                    db.SaveChanges();
                }

                // Redirecting after a successful post means a browser refresh loads Success
                // instead of sending the form again.
                return RedirectToAction("Success");
            }
        }

        /// <summary>
        /// Accepts POST only and returns the models of one mark as select items without any
        /// selection; a markId that matches no model gives an empty list.
        /// </summary>
        [HttpPost]
        public ActionResult GetModels(int markId)
        {
            using(AutoEntities db = new AutoEntities())
            {
                List<SelectListItem> models = db.Models.Where(a => a.markId == markId).Select(a => new IdNamePair<int, string> { id = a.id, name = a.name }).ToList()
                    .Select(a => new SelectListItem() { Value = a.id.ToString(), Text = a.name }).ToList();

                return View(models);
            }
        }

        [HttpGet]
        public ActionResult Success()
        {
            return View();
        }
    }
}
