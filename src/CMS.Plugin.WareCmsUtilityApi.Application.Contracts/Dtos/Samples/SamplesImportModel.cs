using System.Collections.Generic;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;

public class SamplesImportModel
{
    public List<SampleImportModel> Samples { get; set; }

    public class SampleImportModel
    {
        /// <summary>
        /// The sheet row number, used in import error messages.
        /// </summary>
        public int RowIndex { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Remark { get; set; }
    }
}
