using Volo.Abp.Modularity;

namespace CMS.Plugin.WareCmsUtilityApi.Domain;

/// <summary>
/// No services; the EF Core module depends on it.
/// </summary>
public class CMSPluginDomainModule : AbpModule;
