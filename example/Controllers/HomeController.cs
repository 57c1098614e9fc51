/*
 * A demo MVC controller. The view actions render a fixed sample person. Save validates the posted
 * model, runs any composer registered for PersonModel, and returns the model as JSON. List and
 * Cities return JSON objects with data and recordsTotal fields, and Upload and Delete return
 * WebResult messages. The injected protector is used only by Detail.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using TelreTo.Contracts;
using TelreTo.Selmenex.Example.Models;
using TelreTo.Selmenex.Extensions;

namespace TelreTo.Selmenex.Example.Controllers
{
    public class HomeController : Controller
    {
        private readonly IDataProtectorProvider _protector;

        public HomeController(IDataProtectorProvider protector)
        {
            _protector = protector;
        }

        /// <summary>
        /// This is static, so every request shares it. Ids 6 and 34 are the values
        /// PersonModel.CityId holds, and the sample person uses 6.
        /// </summary>
        public static List<IdTextPair> CityList { get; } = new List<IdTextPair>
        {
            new IdTextPair { Id = 6, Text = "Ankara" },
            new IdTextPair { Id = 34, Text = "Istanbul" }
        };

        /// <summary>
        /// As an expression-bodied property, it builds a new instance on each access, so one
        /// action's changes never reach another.
        /// </summary>
        private static PersonModel Ada => new PersonModel
        {
            Id = 7,
            Name = "Ada",
            Email = "ada@example.com",
            IsActive = true,
            Gender = Gender.Female,
            BirthDate = new DateTime(1990, 5, 1),
            CityId = 6,
            Address = new AddressModel { City = "Ankara" }
        };

        /// <summary>
        /// The notification comes as an object, or with ?json=1 as JSON text.
        /// </summary>
        public IActionResult Index(bool json = false)
        {
            ViewBag.Agree = true;
            // The cast to object gives both branches of the conditional a common type.
            ViewBag.Notification = json
                ? "{\"title\":\"Saved\",\"content\":\"Done\"}"
                : (object)new NotificationResult("Welcome", "Hello Ada");
            return View(Ada);
        }

        public IActionResult Mvvm()
        {
            return View(Ada);
        }

        [HttpPost]
        public IActionResult Save(PersonModel model)
        {
            // An invalid model returns before the composer runs.
            if (!ModelState.IsValid)
            {
                return ModelState.AsInvalidWebResult<PersonModel>();
            }

            // If no composer is mapped for PersonModel, this step does nothing and the model is
            // echoed unchanged.
            ControllerContext.TryGetComposerInvoker<PersonModel>()?.Invoke(model);
            return Json(new WebResult<PersonModel>(model));
        }

        public IActionResult List()
        {
            return Json(new { data = new[] { Ada }, recordsTotal = 1 });
        }

        public IActionResult Cities(string text)
        {
            // recordsTotal follows the list size, which is 2 here.
            return Json(new { data = CityList, recordsTotal = CityList.Count });
        }

        /// <summary>
        /// Reads back the route values of a protected link.
        /// </summary>
        public IActionResult Detail(string id)
        {
            return Content(_protector.Unprotect(id));
        }

        public IActionResult Upload(string folder)
        {
            // folder comes from the files/{folder}/upload route segment.
            return Json(new WebResult(content: "Saved to " + folder));
        }

        public IActionResult Delete()
        {
            return Json(new WebResult(content: "Deleted"));
        }
    }
}
