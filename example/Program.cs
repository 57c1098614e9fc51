/*
 * Configures the demo app by registering MVC, the library services, the PersonModel composer and
 * the phone filter, then maps two file routes and the default route.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using TelreTo.Selmenex;
using TelreTo.Selmenex.Example.Models;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddTelreToSelmenex();
builder.Services.AddComposers(r => r.CreateMap<PersonModel, PersonComposer>());
builder.Services.AddSingleton<IPropertyDefinitionFilter, PhoneFilter>();

var app = builder.Build();
// The folder segment binds to Upload's parameter, so files/docs/upload gives folder "docs".
app.MapControllerRoute("Upload", "files/{folder}/upload", new { controller = "Home", action = "Upload" });
app.MapControllerRoute("Delete", "files/delete", new { controller = "Home", action = "Delete" });
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
