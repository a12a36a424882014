using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.ObjectExtending;

namespace CMS.Plugin.WareCmsUtilityApi.Domain.Samples;

public class Sample : AggregateRoot<Guid>
{
    protected Sample()
    {
    }

    public Sample(Guid id, string code, string name, int sort, string remark) : base(id)
    {
        Code = code;
        Name = name;
        Sort = sort;
        Remark = remark;
    }

    public virtual string Code { get; protected set; }

    public virtual string Name { get; protected set; }

    public virtual int Sort { get; protected set; }

    public virtual string Remark { get; protected set; }

    public virtual void Update(string code, string name, string remark)
    {
        Code = code;
        Name = name;
        Remark = remark;
    }

    public virtual void AdjustSort(int sort)
    {
        Sort = sort;
    }

    public virtual Sample Clone(Guid id, string name, int sort)
    {
        var sample = new Sample(id, Code, name, sort, Remark);
        this.MapExtraPropertiesTo(sample);
        return sample;
    }
}
