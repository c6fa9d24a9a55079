/*
 * Starts the web API with Newtonsoft JSON controllers and a transient mail service, creating the
 * SQLite schema before serving requests.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Welveto.Models;
using Welveto.Services;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers().AddNewtonsoftJson();
builder.Services.AddTransient<SendMailService>();

var app = builder.Build();
using (var context = new WelvetoContext())
{
    context.Database.EnsureCreated();
}
app.MapControllers();
app.Run();
