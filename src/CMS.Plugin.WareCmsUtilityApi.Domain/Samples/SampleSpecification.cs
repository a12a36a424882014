using System;
using System.Linq.Expressions;
using Volo.Abp;
using Volo.Abp.Specifications;

namespace CMS.Plugin.WareCmsUtilityApi.Domain.Samples;

public class SampleSpecification(string name) : Specification<Sample>
{
    public override Expression<Func<Sample, bool>> ToExpression()
    {
        // A blank name matches every row; otherwise this is a substring match on Name.
        return name.IsNullOrWhiteSpace() ? x => true : x => x.Name.Contains(name);
    }
}
