using Volo.Abp.ObjectExtending;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

/// <summary>
/// Extra properties are copied onto the entity on create and update.
/// </summary>
public abstract class SampleCreateOrUpdateDtoBase : ExtensibleObject
{
    public string Code { get; set; }

    public string Name { get; set; }

    public string Remark { get; set; }
}

public class SampleCreateDto : SampleCreateOrUpdateDtoBase
{
    /// <summary>
    /// Null appends the new row at the end of the sort order.
    /// </summary>
    public int? Sort { get; set; }
}

public class SampleUpdateDto : SampleCreateOrUpdateDtoBase
{
    public string ConcurrencyStamp { get; set; }
}
