namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

public class SampleUpdateDto : SampleCreateOrUpdateDtoBase
{
    public string ConcurrencyStamp { get; set; }
}
