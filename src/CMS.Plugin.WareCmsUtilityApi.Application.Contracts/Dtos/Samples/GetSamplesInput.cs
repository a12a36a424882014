using Volo.Abp.Application.Dtos;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

public class GetSamplesInput : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// Matched against Code, Name or Remark; Name narrows by Name alone.
    /// </summary>
    public string Filter { get; set; }

    public string Name { get; set; }
}
