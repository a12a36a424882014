/*
 * AutoMapper profile mapping Sample entities to SampleDto, picked up by the application module's
 * profile scan.
 */
using AutoMapper;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;
using CMS.Plugin.WareCmsUtilityApi.Domain.Samples;
using Volo.Abp.ObjectExtending;

namespace CMS.Plugin.WareCmsUtilityApi.Application.MapperProfiles;

public class SampleAutoMapperProfile : Profile
{
    //定义对象之间的映射关系
    public SampleAutoMapperProfile()
    {
        // MemberList.None turns off unmapped-member validation, and extra properties are copied
        // without checking their definitions.
        CreateMap<Sample, SampleDto>(MemberList.None).MapExtraProperties(MappingPropertyDefinitionChecks.None);
    }
}
