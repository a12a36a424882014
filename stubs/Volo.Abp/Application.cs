// Stands in for ABP (Volo.Abp): application services, DTOs and object mapping, handed on to AutoMapper and Microsoft.Extensions.Localization.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.AutoMapper;
using Volo.Abp.Data;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.Localization
{
    public class AbpLocalizationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddLogging().AddLocalization();
    }
}

namespace Volo.Abp.Application
{
    [DependsOn(typeof(AbpLocalizationModule))]
    public class AbpDddApplicationModule : AbpModule;
}

namespace Volo.Abp.EventBus
{
    public class AbpEventBusModule : AbpModule;
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperModule : AbpModule;

    public class AbpAutoMapperOptions
    {
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = new();

        public void AddMaps<TModule>(bool validate = false) => Maps.Add((typeof(TModule).Assembly, validate));
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
            services.AddSingleton(provider =>
            {
                var maps = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Maps;
                var configuration = new MapperConfiguration(x => x.AddMaps(maps.Select(m => m.Assembly)));
                if (maps.Any(x => x.Validate))
                {
                    configuration.AssertConfigurationIsValid();
                }

                return configuration.CreateMapper();
            });
    }
}

namespace AutoMapper
{
    public static class AbpAutoMapperExtensibleDtoExtensions
    {
        public static IMappingExpression<TSource, TDestination> MapExtraProperties<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mappingExpression, MappingPropertyDefinitionChecks definitionChecks)
            where TSource : IHasExtraProperties where TDestination : IHasExtraProperties =>
            mappingExpression.ForMember(x => x.ExtraProperties, x => x.Ignore()).AfterMap((source, destination) => source.MapExtraPropertiesTo(destination));
    }
}

namespace Volo.Abp.Guids
{
    public class SimpleGuidGenerator
    {
        public static SimpleGuidGenerator Instance { get; } = new();

        public Guid Create() => Guid.NewGuid();
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class ExtensibleEntityDto<TKey> : ExtensibleObject
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public string Sorting { get; set; }
        public int SkipCount { get; set; }
        public int MaxResultCount { get; set; } = 10;
    }

    public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items)
    {
        public long TotalCount { get; } = totalCount;
        public IReadOnlyList<T> Items { get; } = items;
    }
}

namespace Volo.Abp.Application.Services
{
    using Volo.Abp.Guids;

    public interface IApplicationService;

    public abstract class ApplicationService : IApplicationService
    {
        public IServiceProvider ServiceProvider { get; set; }
        protected Type ObjectMapperContext { get; set; }
        protected Type LocalizationResource { get; set; }
        protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
        protected IStringLocalizer L => ServiceProvider.GetRequiredService<IStringLocalizerFactory>().Create(LocalizationResource);
        protected SimpleGuidGenerator GuidGenerator => SimpleGuidGenerator.Instance;
    }
}
