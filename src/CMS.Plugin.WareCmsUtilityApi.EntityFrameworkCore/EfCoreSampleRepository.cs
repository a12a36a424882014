using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using CMS.Plugin.WareCmsUtilityApi.Domain.Samples;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Specifications;

namespace CMS.Plugin.WareCmsUtilityApi.EntityFrameworkCore;

public class EfCoreSampleRepository(CMSPluginDbContext dbContext) : EfCoreRepository<CMSPluginDbContext, Sample, Guid>(dbContext), ISampleRepository
{
    /// <summary>
    /// With a null id, every row counts.
    /// </summary>
    public Task<bool> NameExistAsync(string name, Guid? id = null) => DbSet.AnyAsync(x => x.Name == name && x.Id != id);

    /// <summary>
    /// The nullable cast makes an empty table give null instead of throwing. For example, sorts 3
    /// and 7 give 8.
    /// </summary>
    public async Task<int> GetMaxSortAsync() => (await DbSet.MaxAsync(x => (int?)x.Sort) ?? 0) + 1;

    public Task<Sample> FindByNameAsync(string name) => DbSet.FirstOrDefaultAsync(x => x.Name == name);

    public Task<long> GetCountAsync(string filter, Specification<Sample> specification) => Query(filter, specification).LongCountAsync();

    /// <summary>
    /// Dynamic LINQ parses sorting, such as "Sort" or "Name desc". An unknown property throws.
    /// </summary>
    public Task<List<Sample>> GetListAsync(string sorting, int maxResultCount, int skipCount, string filter, Specification<Sample> specification, bool includeDetails = false) =>
        Query(filter, specification).OrderBy(sorting).Skip(skipCount).Take(maxResultCount).ToListAsync();

    /// <summary>
    /// A null filter skips the text match.
    /// </summary>
    private IQueryable<Sample> Query(string filter, Specification<Sample> specification) =>
        DbSet.Where(x => filter == null || x.Code.Contains(filter) || x.Name.Contains(filter) || x.Remark.Contains(filter))
            .Where(specification?.ToExpression() ?? (x => true));
}
