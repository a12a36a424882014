using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CMS.Plugin.WareCmsUtilityApi.Application;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Services;
using CMS.Plugin.WareCmsUtilityApi.EntityFrameworkCore;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace CMS.Plugin.WareCmsUtilityApi.Tests;

public class SampleAppServiceTests
{
    private readonly ISampleAppService _service;

    public SampleAppServiceTests()
    {
        // The in-memory database exists only while this connection stays open, so it is opened
        // once and shared with the context. Each test's class instance gets its own empty
        // database.
        var connection = new SqliteConnection("DataSource=:memory:");
        connection.Open();
        var provider = new ServiceCollection()
            .AddDbContext<CMSPluginDbContext>(x => x.UseSqlite(connection))
            .AddApplication<CMSPluginApplicationModule>()
            .AddApplication<CMSPluginEntityFrameworkCoreModule>()
            .BuildServiceProvider();
        // Builds the schema straight from the model, without migrations.
        provider.GetRequiredService<CMSPluginDbContext>().Database.EnsureCreated();
        _service = provider.GetRequiredService<ISampleAppService>();
    }

    /// <summary>
    /// Code and Remark are derived from the name, so "ab" gets Remark "Rab". A filter of "Rb"
    /// therefore matches only "b".
    /// </summary>
    private Task<SampleDto> Create(string name, int? sort = null) =>
        _service.CreateAsync(new() { Code = "C" + name, Name = name, Remark = "R" + name, Sort = sort });

    private async Task<string> Names(GetSamplesInput input = null) =>
        string.Join(",", (await _service.GetListAsync(input ?? new())).Items.Select(x => x.Name));

    [Fact]
    public async Task Get_ReturnsSampleWithExtraProperties_AndFailsOnUnknownId()
    {
        var input = new SampleCreateDto { Code = "c", Name = "a", ExtraProperties = { ["Color"] = "red" } };

        var sample = await _service.GetAsync((await _service.CreateAsync(input)).Id);

        Assert.Equal(("a", "red"), (sample.Name, sample.ExtraProperties["Color"]));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => _service.GetAsync(Guid.NewGuid()));
    }

    [Fact]
    public async Task GetList_FiltersSortsAndPages()
    {
        await Create("ab");
        await Create("b");
        await Create("c");

        Assert.Equal(("b", "ab"), (await Names(new() { Filter = "Rb" }), await Names(new() { Name = "a" })));
        // Sorted descending, the order is c,b,ab, so skipping 1 and taking 1 yields "b".
        // TotalCount still counts all 3 rows.
        var page = await _service.GetListAsync(new() { Sorting = "Name desc", SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal((3L, "b"), (page.TotalCount, page.Items.Single().Name));
    }

    [Fact]
    public async Task Create_AppendsOrInsertsAtSort_AndRejectsExistingOrEmptyName()
    {
        Assert.Equal(1, (await Create("a")).Sort);
        await Create("b");
        // Sort 2 inserts c at position 2 and pushes b after it, giving a,c,b.
        await Create("c", 2);

        Assert.Equal("a,c,b", await Names());
        Assert.Equal("名称 a 已存在", (await Assert.ThrowsAsync<UserFriendlyException>(() => Create("a"))).Message);
        await Assert.ThrowsAsync<ArgumentException>(() => Create(" "));
    }

    [Fact]
    public async Task Update_ChangesSample_AndRejectsStaleStampOrExistingName()
    {
        var a = await Create("a");
        await Create("b");
        var input = new SampleUpdateDto { Code = "c", Name = "a", ConcurrencyStamp = a.ConcurrencyStamp };

        await _service.UpdateAsync(a.Id, input);

        Assert.Equal("c", (await _service.GetAsync(a.Id)).Code);
        // The first update changed the stamp, so resending the old one must fail.
        await Assert.ThrowsAsync<DbUpdateConcurrencyException>(() => _service.UpdateAsync(a.Id, input));
        input.Name = "b";
        // The stamp is still stale here, yet the name error is expected. The name check must
        // therefore run before the stamp is compared.
        Assert.Equal("名称 b 已存在", (await Assert.ThrowsAsync<UserFriendlyException>(() => _service.UpdateAsync(a.Id, input))).Message);
    }

    [Fact]
    public async Task Clone_AppendsCopiesWithNewNames()
    {
        var a = await Create("a");
        await Create("b");

        // The second copy of a gets a second suffix because "a_副本" already exists. The unknown id
        // is skipped without an error.
        await _service.CloneAsync([a.Id, a.Id, Guid.NewGuid()]);

        Assert.Equal("a,b,a_副本,a_副本_副本", await Names());
    }

    [Fact]
    public async Task DeleteAndDeleteMany_RemoveSamples()
    {
        var a = await Create("a");
        var b = await Create("b");

        await _service.DeleteAsync(a.Id);
        Assert.Equal("b", await Names());
        await _service.DeleteManyAsync([b.Id]);
        Assert.Equal("", await Names());
    }

    [Fact]
    public async Task AdjustSort_MovesToFirstLaterAndEarlier()
    {
        var a = await Create("a");
        await Create("b");
        var c = await Create("c");

        await _service.AdjustSortAsync(c.Id, 1);
        Assert.Equal("c,a,b", await Names());
        await _service.AdjustSortAsync(a.Id, 3);
        Assert.Equal("c,b,a", await Names());
        await _service.AdjustSortAsync(a.Id, 2);
        Assert.Equal("c,a,b", await Names());
    }

    [Fact]
    public async Task Import_CreatesOrUpdatesByName_AndRejectsDuplicateOrEmptyName()
    {
        var a = await Create("a");

        // Existing name "a" is updated, not duplicated. Fully empty rows are ignored, while a row
        // with a code but no name fails.
        await _service.ImportAsync(new() { Samples = [new() { Code = "x", Name = "a" }, new() { Code = "b", Name = "b" }, new(), new()] });

        Assert.Equal(("a,b", "x"), (await Names(), (await _service.GetAsync(a.Id)).Code));
        var duplicate = await Assert.ThrowsAsync<UserFriendlyException>(() => _service.ImportAsync(new() { Samples = [new() { RowIndex = 2, Name = "x" }, new() { RowIndex = 3, Name = "x" }] }));
        var empty = await Assert.ThrowsAsync<UserFriendlyException>(() => _service.ImportAsync(new() { Samples = [new() { RowIndex = 5, Code = "x" }] }));
        Assert.Contains("第 2,3 行：x  名称重复", duplicate.Message);
        Assert.Contains("第5行：Sample名称不能为空", empty.Message);
    }

    [Fact]
    public async Task Export_ReturnsRowsAndFileName()
    {
        var (_, none) = await _service.ExportAsync(new());
        await Create("a");
        var (sheets, one) = await _service.ExportAsync(new());
        await Create("b");
        var (_, many) = await _service.ExportAsync(new());

        var row = Assert.Single((List<Dictionary<string, object>>)sheets["配置"]);
        // The file name depends on the row count: zero rows give the template name, one row gives
        // that sample's name, and more give the list name.
        Assert.Equal(("Ca", "a", "Ra", "Sample模版", "a", "Sample列表"), (row["编号"], row["名称"], row["备注"], none, one, many));
    }
}
