using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace TelreTo.Selmenex.Extensions
{
    public static class ViewContextExtensions
    {
        /// <summary>
        /// Resolves a service from the current request; null when none is registered.
        /// </summary>
        public static TService GetService<TService>(this ViewContext viewContext)
        {
            return viewContext.HttpContext.RequestServices.GetService<TService>();
        }
    }
}
