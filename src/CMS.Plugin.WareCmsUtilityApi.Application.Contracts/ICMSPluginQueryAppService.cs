using Volo.Abp.Application.Services;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts;

public interface ICMSPluginQueryAppService : IApplicationService
{
}
