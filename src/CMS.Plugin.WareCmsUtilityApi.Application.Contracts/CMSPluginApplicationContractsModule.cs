using Volo.Abp.Modularity;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts;

public class CMSPluginApplicationContractsModule : AbpModule
{
}
