using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.ObjectExtending;

namespace CMS.Plugin.WareCmsUtilityApi.Domain.Samples;

public class Sample : AggregateRoot<Guid>
{
    public Sample(Guid id, string code, string name, int sort, string remark) : base(id)
    {
        Code = code;
        Name = name;
        Sort = sort;
        Remark = remark;
    }

    public string Code { get; protected set; }

    public string Name { get; protected set; }

    public int Sort { get; protected set; }

    public string Remark { get; protected set; }

    /// <summary>
    /// Sort is left alone; only AdjustSort changes it.
    /// </summary>
    public void Update(string code, string name, string remark)
    {
        Code = code;
        Name = name;
        Remark = remark;
    }

    public void AdjustSort(int sort) => Sort = sort;

    /// <summary>
    /// Code, Remark and extra properties are copied. The id, name and sort come from the caller.
    /// </summary>
    public Sample Clone(Guid id, string name, int sort)
    {
        var sample = new Sample(id, Code, name, sort, Remark);
        this.MapExtraPropertiesTo(sample);
        return sample;
    }
}
