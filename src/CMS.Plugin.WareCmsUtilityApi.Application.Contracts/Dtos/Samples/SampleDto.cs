using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

public class SampleDto : ExtensibleEntityDto<Guid>
{
    public string Code { get; set; }

    public string Name { get; set; }

    public int Sort { get; set; }

    public string Remark { get; set; }

    public string ConcurrencyStamp { get; set; }

    /// <summary>
    /// The keys become export column headers. Id, Sort and ConcurrencyStamp are left out.
    /// </summary>
    public Dictionary<string, object> GetExportData() => new() { ["编号"] = Code, ["名称"] = Name, ["备注"] = Remark };
}
