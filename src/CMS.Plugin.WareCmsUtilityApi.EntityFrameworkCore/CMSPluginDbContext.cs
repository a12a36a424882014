using CMS.Plugin.WareCmsUtilityApi.Domain.Samples;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace CMS.Plugin.WareCmsUtilityApi.EntityFrameworkCore;

public class CMSPluginDbContext(DbContextOptions<CMSPluginDbContext> options) : DbContext(options)
{
    public DbSet<Sample> Samples { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // ExtraProperties is stored as JSON and ConcurrencyStamp is checked on save.
        builder.Entity<Sample>(b => b.ConfigureByConvention());
    }
}
