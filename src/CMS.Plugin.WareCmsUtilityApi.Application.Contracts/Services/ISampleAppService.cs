using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Services;

public interface ISampleAppService : IApplicationService
{
    Task<SampleDto> GetAsync(Guid id);

    Task<PagedResultDto<SampleDto>> GetListAsync(GetSamplesInput input);

    Task<SampleDto> CreateAsync(SampleCreateDto input);

    Task<SampleDto> UpdateAsync(Guid id, SampleUpdateDto input);

    /// <summary>
    /// Ids that are not found are skipped; the result holds only the copies made.
    /// </summary>
    Task<List<SampleDto>> CloneAsync(IEnumerable<Guid> ids);

    Task DeleteAsync(Guid id);

    Task DeleteManyAsync(IEnumerable<Guid> ids);

    Task AdjustSortAsync(Guid id, int sort);

    Task ImportAsync(SamplesImportModel input);

    /// <summary>
    /// Returns sheet name mapped to rows, plus a file name.
    /// </summary>
    Task<(Dictionary<string, object>, string)> ExportAsync(GetSamplesInput input);
}
