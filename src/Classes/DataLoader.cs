/*
 * Reads an uploaded semicolon-separated stream line by line, turns each line into a row object,
 * validates it, and stores it as an offer with its photos. Makes, models, body types and
 * transmission types are reused by name or created, then saved before the offer so that their
 * generated ids exist when the offer needs them. Each accepted line is saved on its own, so lines
 * stored before a later failure stay in the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using AutoSearch.Models;

namespace AutoSearch.Classes
{
    public class DataLoader
    {
        /// <summary>
        /// One offer per line: id;mark;model;carcass;productionYear;color;mileage;transmissionType;cost;photos;text;contacts,
        /// photos separated by commas. Lines with another number of fields or that fail validation
        /// (a header line does) are skipped.
        /// </summary>
        public void LoadData(HttpPostedFileBase file)
        {
            // Decodes the upload as UTF-8 and disposes both the reader and the database context
            // when the loop ends.
            using (StreamReader reader = new StreamReader(file.InputStream, Encoding.UTF8))
            using (AutoEntities db = new AutoEntities())
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The split knows no quoting, so a semicolon inside the text adds a field, and
                    // the count check below then drops the whole line.
                    string[] fields = line.Split(';');
                    if (fields.Length != 12)
                        continue;

                    int year;
                    decimal cost;
                    // A year or cost that does not parse becomes null instead of throwing; for
                    // example "двадцать" gives a null year. Cost uses the invariant culture with
                    // NumberStyles.Number, so "1,200,000" reads as 1200000.
                    CSVDataModel row = new CSVDataModel(fields[1], fields[2], fields[3], int.TryParse(fields[4], out year) ? year : (int?)null, fields[5], fields[6], fields[7],
                        decimal.TryParse(fields[8], NumberStyles.Number, CultureInfo.InvariantCulture, out cost) ? cost : (decimal?)null, fields[9], fields[10], fields[11]) { id = fields[0] };

                    // Passing true checks every validation attribute, not only Required ones. A
                    // failing line is skipped without any error.
                    if (!Validator.TryValidateObject(row, new ValidationContext(row, null, null), null, true))
                        continue;

                    // Makes, models, body types and transmission types are found by name or created,
                    // and saved first so the offer gets their ids.
                    Mark mark = db.Marks.FirstOrDefault(a => a.name == row.mark) ?? db.Marks.Add(new Mark() { name = row.mark });
                    // The model is searched within its make by mark.id. When the make was just
                    // added, its id is still 0, so no existing model matches and a new model is
                    // created and linked through the Mark navigation.
                    Model model = db.Models.FirstOrDefault(a => a.markId == mark.id && a.name == row.model) ?? db.Models.Add(new Model() { name = row.model, Mark = mark });
                    Carcass carcass = db.Carcasses.FirstOrDefault(a => a.name == row.carcass) ?? db.Carcasses.Add(new Carcass() { name = row.carcass });
                    TransmissionType transmissionType = db.TransmissionTypes.FirstOrDefault(a => a.name == row.transmissionType)
                        ?? db.TransmissionTypes.Add(new TransmissionType() { name = row.transmissionType });
                    // Saving here assigns ids to any make, model, body type or transmission type
                    // that was just added.
                    db.SaveChanges();

                    // The .Value reads rely on validation having rejected rows that have no year,
                    // mileage or cost. A null reaching this point throws
                    // InvalidOperationException.
                    Offer offer = new Offer()
                    {
                        markId = mark.id,
                        modelId = model.id,
                        carcassId = carcass.id,
                        transmissionTypeId = transmissionType.id,
                        productionYear = row.productionYear.Value,
                        color = row.color,
                        mileage = row.mileage.Value,
                        cost = row.cost.Value,
                        text = row.text,
                        contacts = row.contacts
                    };

                    // Null photos count as none, and empty entries are dropped. Repeated entries
                    // are not filtered at this step.
                    foreach (var photo in (row.photos ?? new string[0]).Where(a => !String.IsNullOrEmpty(a)))
                        offer.OfferPhotoes.Add(new OfferPhoto() { photo = photo });

                    db.Offers.Add(offer);
                    db.SaveChanges();
                }
            }
        }
    }
}
