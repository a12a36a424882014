/*
 * Base class that gives every derived application service this plugin's own object-mapper context
 * and localization resource.
 */
using CMS.Plugin.WareCmsUtilityApi.Domain.Shared.Localization;
using Volo.Abp.Application.Services;
using Volo.Abp.Localization;

namespace CMS.Plugin.WareCmsUtilityApi.Application;

public abstract class CMSPluginAppService : ApplicationService
{
    protected CMSPluginAppService()
    {
        // Makes ObjectMapper use the mapper registered for this module.
        ObjectMapperContext = typeof(CMSPluginApplicationModule);
        LocalizationResource = typeof(WareCmsUtilityApiResource);
    }
}
