namespace CMS.Plugin.WareCmsUtilityApi.Domain.Data;

/// <summary>
/// Declares no members.
/// </summary>
public interface ICMSPluginDapperRepository;
