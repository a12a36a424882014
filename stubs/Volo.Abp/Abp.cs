// Stands in for ABP (Volo.Abp): checks, exceptions and module loading on Microsoft.Extensions.DependencyInjection.
using System;
using System.Linq;
using System.Reflection;
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
    }
}

namespace Volo.Abp
{
    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName) => value ?? throw new ArgumentNullException(parameterName);

        public static string NotNullOrWhiteSpace(string value, string parameterName, int maxLength) =>
            value.IsNullOrWhiteSpace() ? throw new ArgumentException($"{parameterName} can not be null, empty or white space!", parameterName) : Length(value, parameterName, maxLength);

        public static string Length(string value, string parameterName, int maxLength) =>
            value?.Length > maxLength ? throw new ArgumentException($"{parameterName} length must be equal to or lower than {maxLength}!", parameterName) : value;
    }

    public class UserFriendlyException(string message) : Exception(message);
}

namespace Volo.Abp.Modularity
{
    using Microsoft.Extensions.DependencyInjection;

    public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
    {
        public Type[] DependedTypes { get; } = dependedTypes;
    }

    public class ServiceConfigurationContext(IServiceCollection services)
    {
        public IServiceCollection Services { get; } = services;
    }

    public abstract class AbpModule
    {
        private IServiceCollection _services;

        public virtual void ConfigureServices(ServiceConfigurationContext context) { }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class => _services.Configure(configureOptions);

        internal void Load(IServiceCollection services)
        {
            _services = services;
            ConfigureServices(new ServiceConfigurationContext(services));
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpServiceCollectionExtensions
    {
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services) where TStartupModule : AbpModule
        {
            Load(services, typeof(TStartupModule));
            return services;
        }

        private static void Load(IServiceCollection services, Type moduleType)
        {
            if (services.Any(x => x.ServiceType == moduleType))
            {
                return;
            }

            var module = (AbpModule)Activator.CreateInstance(moduleType);
            services.AddSingleton(moduleType, module);
            foreach (var dependedType in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(x => x.DependedTypes))
            {
                Load(services, dependedType);
            }

            module.Load(services);
            foreach (var type in moduleType.Assembly.GetTypes().Where(x => !x.IsAbstract && typeof(ApplicationService).IsAssignableFrom(x)))
            {
                services.AddTransient(type, provider =>
                {
                    var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                    service.ServiceProvider = provider;
                    return service;
                });
                foreach (var serviceType in type.GetInterfaces())
                {
                    services.AddTransient(serviceType, provider => provider.GetRequiredService(type));
                }
            }
        }
    }
}
