// Example host: does the CMS platform's part for the plug-in, and no more.
using System;
using CMS.Plugin.WareCmsUtilityApi.Application;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Services;
using CMS.Plugin.WareCmsUtilityApi.EntityFrameworkCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Domain.Entities;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<CMSPluginDbContext>(x => x.UseSqlite(builder.Configuration["ConnectionStrings:Default"] ?? "Data Source=WareCmsUtilityApi.db"))
    .AddApplication<CMSPluginApplicationModule>()
    .AddApplication<CMSPluginEntityFrameworkCoreModule>();
var app = builder.Build();
// Creates the tables from the model only when the database does not exist yet. An existing
// database is left unchanged even if the model differs.
app.Services.CreateScope().ServiceProvider.GetRequiredService<CMSPluginDbContext>().Database.EnsureCreated();
app.Use(async (context, next) =>
{
    try { await next(); }
    catch (Exception e)
    {
        // The first matching case wins. ArgumentException also covers ArgumentNullException, so
        // failed Check calls answer 400, and a stale ConcurrencyStamp answers 409.
        context.Response.StatusCode = e switch { UserFriendlyException => 403, EntityNotFoundException => 404, ArgumentException => 400, DbUpdateConcurrencyException => 409, _ => 500 };
        await context.Response.WriteAsJsonAsync(new { error = new { e.Message } });
    }
});

// A missing or unparsable skipCount or maxResultCount falls back to 0 or 10. Missing text
// parameters stay null, which means no filter.
static GetSamplesInput Input(IQueryCollection query) => new()
{
    Filter = query["filter"], Name = query["name"], Sorting = query["sorting"],
    SkipCount = int.TryParse(query["skipCount"], out var skip) ? skip : 0,
    MaxResultCount = int.TryParse(query["maxResultCount"], out var max) ? max : 10
};

var api = app.MapGroup("/api/app/sample");
api.MapGet("/{id}", (Guid id, ISampleAppService service) => service.GetAsync(id));
api.MapGet("/", (HttpRequest request, ISampleAppService service) => service.GetListAsync(Input(request.Query)));
api.MapPost("/", (SampleCreateDto input, ISampleAppService service) => service.CreateAsync(input));
api.MapPut("/{id}", (Guid id, SampleUpdateDto input, ISampleAppService service) => service.UpdateAsync(id, input));
api.MapPost("/clone", (Guid[] ids, ISampleAppService service) => service.CloneAsync(ids));
api.MapDelete("/{id}", (Guid id, ISampleAppService service) => service.DeleteAsync(id));
// The literal "many" segment takes precedence over "{id}", so DELETE /many reaches this route and
// not the single delete.
api.MapDelete("/many", (Guid[] ids, ISampleAppService service) => service.DeleteManyAsync(ids));
api.MapPost("/{id}/adjust-sort", (Guid id, int sort, ISampleAppService service) => service.AdjustSortAsync(id, sort));
api.MapPost("/import", (SamplesImportModel input, ISampleAppService service) => service.ImportAsync(input));
api.MapGet("/export", async (HttpRequest request, ISampleAppService service) =>
{
    // The sheet rows and file name are returned as JSON; no file is built here.
    var (sheets, fileName) = await service.ExportAsync(Input(request.Query));
    return new { sheets, fileName };
});
app.Run();
