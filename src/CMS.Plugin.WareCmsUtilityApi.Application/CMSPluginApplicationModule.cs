/*
 * Registers the plugin's application layer as an ABP module. It starts after the listed domain,
 * contracts, AutoMapper, event bus and application modules, and connects AutoMapper to this
 * assembly's profiles.
 */
using Microsoft.Extensions.DependencyInjection;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts;
using CMS.Plugin.WareCmsUtilityApi.Domain;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;

namespace CMS.Plugin.WareCmsUtilityApi.Application;

[DependsOn(
    typeof(CMSPluginDomainModule),
    typeof(CMSPluginApplicationContractsModule),
    typeof(AbpAutoMapperModule),
    typeof(AbpEventBusModule),
    typeof(AbpDddApplicationModule))]
public class CMSPluginApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registers the mapper keyed to this module, which the base service's ObjectMapperContext
        // selects.
        context.Services.AddAutoMapperObjectMapper<CMSPluginApplicationModule>();
        // Scans this assembly for profiles and validates their maps at startup.
        Configure<AbpAutoMapperOptions>(options => { options.AddMaps<CMSPluginApplicationModule>(validate: true); });
    }
}
