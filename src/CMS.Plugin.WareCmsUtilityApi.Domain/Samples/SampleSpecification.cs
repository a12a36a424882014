using System;
using System.Linq.Expressions;
using Volo.Abp.Specifications;

namespace CMS.Plugin.WareCmsUtilityApi.Domain.Samples;

public class SampleSpecification : Specification<Sample>
{
    private readonly string _name;

    public SampleSpecification(string name)
    {
        _name = name;
    }

    public override Expression<Func<Sample, bool>> ToExpression()
    {
        return _name.IsNullOrWhiteSpace() ? x => true : x => x.Name.Contains(_name);
    }
}
