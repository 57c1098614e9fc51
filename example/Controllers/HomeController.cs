using Microsoft.AspNetCore.Mvc;
using TelreTo.Selmenex.Example.Models;

namespace TelreTo.Selmenex.Example.Controllers
{
    public class HomeController : Controller
    {
        public IActionResult Index()
        {
            return View(new PersonModel { Name = "Ada" });
        }
    }
}
