namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

public class SampleCreateDto : SampleCreateOrUpdateDtoBase
{
    public int? Sort { get; set; }
}
