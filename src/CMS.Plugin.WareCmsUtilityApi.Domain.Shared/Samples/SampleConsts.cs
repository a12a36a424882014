namespace CMS.Plugin.WareCmsUtilityApi.Domain.Shared.Samples;

public static class SampleConsts
{
    /// <summary>
    /// Enforced in CheckCreateOrUpdateDtoAsync on create and update.
    /// </summary>
    public const int MaxCodeLength = 64;

    public const int MaxNameLength = 64;

    public const int MaxRemarkLength = 256;
}
