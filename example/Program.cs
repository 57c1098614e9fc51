using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using TelreTo.Selmenex;
using TelreTo.Selmenex.Example.Models;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddTelreToSelmenex();
builder.Services.AddComposers(r => r.CreateMap<PersonModel, PersonComposer>());

var app = builder.Build();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
