using CMS.Plugin.WareCmsUtilityApi.Domain;
using CMS.Plugin.WareCmsUtilityApi.Domain.Samples;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace CMS.Plugin.WareCmsUtilityApi.EntityFrameworkCore;

[DependsOn(typeof(CMSPluginDomainModule))]
public class CMSPluginEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Scoped like the DbContext, so one request shares a single context.
        context.Services.AddScoped<ISampleRepository, EfCoreSampleRepository>();
    }
}
