/*
 * Application service for the plugin's query contract. Its constructor receives the Dapper
 * repository, which it stores for its members to use.
 */
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts;
using CMS.Plugin.WareCmsUtilityApi.Domain.Data;

namespace CMS.Plugin.WareCmsUtilityApi.Application;

public class CMSPluginQueryAppService : CMSPluginAppService, ICMSPluginQueryAppService
{
    private readonly ICMSPluginDapperRepository _dapperRepository;

    public CMSPluginQueryAppService(ICMSPluginDapperRepository dapperRepository)
    {
        _dapperRepository = dapperRepository;
    }
}
