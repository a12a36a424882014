// Stands in for ABP (Volo.Abp): entities, repositories, specifications and extra properties.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Data
{
    public class ExtraPropertyDictionary : Dictionary<string, object>;

    public interface IHasExtraProperties
    {
        ExtraPropertyDictionary ExtraProperties { get; }
    }
}

namespace Volo.Abp.ObjectExtending
{
    public enum MappingPropertyDefinitionChecks
    {
        None
    }

    public class ExtensibleObject : IHasExtraProperties
    {
        public ExtraPropertyDictionary ExtraProperties { get; set; } = new();
    }

    public static class HasExtraPropertiesObjectExtendingExtensions
    {
        public static void MapExtraPropertiesTo<TSource, TDestination>(this TSource source, TDestination destination)
            where TSource : IHasExtraProperties where TDestination : IHasExtraProperties
        {
            foreach (var property in source.ExtraProperties)
            {
                destination.ExtraProperties[property.Key] = property.Value;
            }
        }
    }
}

namespace Volo.Abp.Domain.Entities
{
    public interface IHasConcurrencyStamp
    {
        string ConcurrencyStamp { get; set; }
    }

    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }

    public abstract class AggregateRoot<TKey> : Entity<TKey>, IHasExtraProperties, IHasConcurrencyStamp
    {
        protected AggregateRoot() { }
        protected AggregateRoot(TKey id) => Id = id;
        public virtual ExtraPropertyDictionary ExtraProperties { get; protected set; } = new();
        public virtual string ConcurrencyStamp { get; set; } = Guid.NewGuid().ToString("N");
    }

    public static class HasConcurrencyStampExtensions
    {
        public static void SetConcurrencyStampIfNotNull(this IHasConcurrencyStamp entity, string concurrencyStamp)
        {
            if (concurrencyStamp != null)
            {
                entity.ConcurrencyStamp = concurrencyStamp;
            }
        }
    }

    public class EntityNotFoundException(Type entityType, object id) : Exception($"There is no such an entity: {entityType.Name} {id}");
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
