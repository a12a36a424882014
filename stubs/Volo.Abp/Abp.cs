// Stands in for ABP (Volo.Abp): only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Services;
using Volo.Abp.AutoMapper;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
    }

    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName) => value ?? throw new ArgumentNullException(parameterName);

        public static string NotNullOrWhiteSpace(string value, string parameterName, int maxLength) =>
            value.IsNullOrWhiteSpace() ? throw new ArgumentException($"{parameterName} can not be empty!", parameterName) : Length(value, parameterName, maxLength);

        public static string Length(string value, string parameterName, int maxLength) =>
            value?.Length > maxLength ? throw new ArgumentException($"{parameterName} is longer than {maxLength}!", parameterName) : value;
    }

    public class UserFriendlyException(string message) : Exception(message);
}

namespace Volo.Abp.Modularity
{
    public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
    {
        public Type[] DependedTypes => dependedTypes;
    }

    public record ServiceConfigurationContext(IServiceCollection Services);

    public abstract class AbpModule
    {
        private IServiceCollection _services;

        public virtual void ConfigureServices(ServiceConfigurationContext context) { }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class => _services.Configure(configureOptions);

        internal void Load(IServiceCollection services) => ConfigureServices(new ServiceConfigurationContext(_services = services));
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpServiceCollectionExtensions
    {
        /// <summary>
        /// Only ConfigureServices runs here, once per module. ABP's AddApplication also runs
        /// PreConfigureServices and PostConfigureServices and later initializes the modules.
        /// </summary>
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services) where TStartupModule : AbpModule => Load(services, typeof(TStartupModule));

        private static IServiceCollection Load(IServiceCollection services, Type moduleType)
        {
            if (services.Any(x => x.ServiceType == moduleType)) return services;
            var module = (AbpModule)Activator.CreateInstance(moduleType);
            services.AddSingleton(moduleType, module);
            foreach (var dependedType in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(x => x.DependedTypes)) Load(services, dependedType);
            module.Load(services);
            foreach (var type in moduleType.Assembly.GetTypes().Where(x => !x.IsAbstract && x.IsAssignableTo(typeof(ApplicationService))))
            {
                services.AddTransient(type, provider =>
                {
                    var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                    service.ServiceProvider = provider;
                    return service;
                });
                foreach (var serviceType in type.GetInterfaces()) services.AddTransient(serviceType, provider => provider.GetRequiredService(type));
            }

            return services;
        }

        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) => services.AddSingleton(provider =>
        {
            var maps = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Maps;
            var configuration = new MapperConfiguration(x => x.AddMaps(maps.Select(m => m.Assembly)));
            if (maps.Any(x => x.Validate)) configuration.AssertConfigurationIsValid();
            return configuration.CreateMapper();
        });
    }
}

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
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = [];

        public void AddMaps<TModule>(bool validate) => Maps.Add((typeof(TModule).Assembly, validate));
    }
}

namespace AutoMapper
{
    public static class AbpAutoMapperExtensibleDtoExtensions
    {
        /// <summary>
        /// definitionChecks is ignored and every extra property is copied. ABP copies only defined
        /// properties when checks are requested.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> MapExtraProperties<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mappingExpression, MappingPropertyDefinitionChecks definitionChecks)
            where TSource : ExtensibleObject where TDestination : ExtensibleObject => mappingExpression.AfterMap((source, destination) => source.MapExtraPropertiesTo(destination));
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
        /// <summary>
        /// No range checks here. ABP's version rejects a MaxResultCount below 1 or above its
        /// configured maximum.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
    }

    public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items)
    {
        public long TotalCount => totalCount;
        public IReadOnlyList<T> Items => items;
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService;

    public class SimpleGuidGenerator
    {
        public Guid Create() => Guid.NewGuid();
    }

    public abstract class ApplicationService : IApplicationService
    {
        public IServiceProvider ServiceProvider { get; set; }
        protected Type ObjectMapperContext { get; set; }
        protected Type LocalizationResource { get; set; }
        protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
        protected IStringLocalizer L => ServiceProvider.GetRequiredService<IStringLocalizerFactory>().Create(LocalizationResource);
        protected SimpleGuidGenerator GuidGenerator { get; } = new();
    }
}

namespace Volo.Abp.Data
{
    public class ExtraPropertyDictionary : Dictionary<string, object>;
}

namespace Volo.Abp.ObjectExtending
{
    public enum MappingPropertyDefinitionChecks { None }

    public class ExtensibleObject
    {
        public ExtraPropertyDictionary ExtraProperties { get; set; } = [];
    }

    public static class ExtensibleObjectExtensions
    {
        public static void MapExtraPropertiesTo(this ExtensibleObject source, ExtensibleObject destination)
        {
            foreach (var property in source.ExtraProperties) destination.ExtraProperties[property.Key] = property.Value;
        }
    }
}

namespace Volo.Abp.Domain.Entities
{
    public abstract class AggregateRoot<TKey>(TKey id) : ExtensibleObject
    {
        public TKey Id { get; protected set; } = id;
        public string ConcurrencyStamp { get; set; } = Guid.NewGuid().ToString("N");
    }

    public static class AggregateRootExtensions
    {
        public static void SetConcurrencyStampIfNotNull<TKey>(this AggregateRoot<TKey> entity, string concurrencyStamp) =>
            entity.ConcurrencyStamp = concurrencyStamp ?? entity.ConcurrencyStamp;
    }

    public class EntityNotFoundException(Type entityType, object id) : Exception($"There is no {entityType.Name} {id}");
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : AggregateRoot<TKey>
    {
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> FindAsync(TKey id);
        Task<TEntity> InsertAsync(TEntity entity);
        Task UpdateAsync(TEntity entity);
        Task UpdateManyAsync(IEnumerable<TEntity> entities);
        Task DeleteAsync(TKey id);
    }
}

namespace Volo.Abp.Specifications
{
    public abstract class Specification<T>
    {
        public abstract Expression<Func<T, bool>> ToExpression();
    }
}

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext) : IRepository<TEntity, TKey>
        where TDbContext : DbContext where TEntity : AggregateRoot<TKey>
    {
        protected DbSet<TEntity> DbSet => dbContext.Set<TEntity>();

        public async Task<TEntity> GetAsync(TKey id) => await FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

        public async Task<TEntity> FindAsync(TKey id) => await DbSet.FindAsync(id);

        public async Task<TEntity> InsertAsync(TEntity entity)
        {
            DbSet.Add(entity);
            await dbContext.SaveChangesAsync();
            return entity;
        }

        public Task UpdateAsync(TEntity entity) => UpdateManyAsync([entity]);

        public async Task UpdateManyAsync(IEnumerable<TEntity> entities)
        {
            foreach (var entity in entities)
            {
                DbSet.Update(entity).Property(x => x.ConcurrencyStamp).OriginalValue = entity.ConcurrencyStamp;
                entity.ConcurrencyStamp = Guid.NewGuid().ToString("N");
            }

            await dbContext.SaveChangesAsync();
        }

        public async Task DeleteAsync(TKey id)
        {
            var entity = await FindAsync(id);
            if (entity == null) return;
            DbSet.Remove(entity);
            await dbContext.SaveChangesAsync();
        }
    }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public static class AbpEntityTypeBuilderExtensions
    {
        public static void ConfigureByConvention(this EntityTypeBuilder b)
        {
            b.Property<ExtraPropertyDictionary>("ExtraProperties")
                .HasConversion(x => JsonSerializer.Serialize(x, JsonSerializerOptions.Default), x => JsonSerializer.Deserialize<ExtraPropertyDictionary>(x, JsonSerializerOptions.Default));
            b.Property<string>("ConcurrencyStamp").IsConcurrencyToken();
        }
    }
}
