using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts;

public class CMSPluginApplicationContractsModule : AbpModule;

/// <summary>
/// Declares no members.
/// </summary>
public interface ICMSPluginQueryAppService : IApplicationService;
