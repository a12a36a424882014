using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Specifications;

namespace CMS.Plugin.WareCmsUtilityApi.Domain.Samples;

public interface ISampleRepository : IRepository<Sample, Guid>
{
    /// <summary>
    /// The given id is excluded, so an update may keep its own name.
    /// </summary>
    Task<bool> NameExistAsync(string name, Guid? id = null);

    /// <summary>
    /// One past the highest Sort; 1 when there are no rows.
    /// </summary>
    Task<int> GetMaxSortAsync();

    Task<Sample> FindByNameAsync(string name);

    Task<long> GetCountAsync(string filter, Specification<Sample> specification);

    Task<List<Sample>> GetListAsync(string sorting, int maxResultCount, int skipCount, string filter, Specification<Sample> specification, bool includeDetails = false);
}
