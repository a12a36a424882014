namespace CMS.Plugin.WareCmsUtilityApi.Domain.Shared.Localization;

/// <summary>
/// Type with no members.
/// </summary>
public class WareCmsUtilityApiResource;
