/*
 * Exposes Sample records as an ABP application service offering lookup, paged search, create,
 * update, clone, delete, manual reordering, spreadsheet import and export. All reads and writes go
 * through the injected repository. Create and update share one input validation step and a
 * name-uniqueness check before anything is persisted. CreateAsync calls AdjustSortAsync when the
 * caller picks a position. ImportAsync replays each row through CreateAsync or UpdateAsync, so
 * imported data passes the same checks as single edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper.Internal.Mappers;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectExtending;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Dtos.Samples;
using CMS.Plugin.WareCmsUtilityApi.Application.Contracts.Services;
using CMS.Plugin.WareCmsUtilityApi.Domain.Samples;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Specifications;
using CMS.Plugin.WareCmsUtilityApi.Domain.Shared.Samples;
using CmsQueryExtensions;
using Volo.Abp.Data;

namespace CMS.Plugin.WareCmsUtilityApi.Application.Implements
{
    /// <summary>
    /// Sample服务接口实现
    /// </summary>
    public class SampleAppService : CMSPluginAppService, ISampleAppService
    {
        /// <summary>
        /// Sole data source for every operation here; injected through the constructor.
        /// </summary>
        private readonly ISampleRepository _sampleRepository;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="sampleRepository"></param>
        public SampleAppService(ISampleRepository sampleRepository)
        {
            _sampleRepository = sampleRepository;
        }
        
        /// <summary>
        /// 根据ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<SampleDto> GetAsync(Guid id)
        {
            var entity = await _sampleRepository.GetAsync(id);

            return ObjectMapper.Map<Sample, SampleDto>(entity);
        }

        /// <summary>
        /// 根据条件查询列表数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<PagedResultDto<SampleDto>> GetListAsync(GetSamplesInput input)
        {
            // 参数校验
            Check.NotNull(input, nameof(input));

            // With no sorting given, results are ordered by the Sort position column.
            if (input.Sorting.IsNullOrWhiteSpace())
            {
                input.Sorting = nameof(Sample.Sort);
            }

            // The same name specification is passed to both the count and the list query, so the
            // total describes the same filtered set the page is cut from.
            var specification = new SampleSpecification(input.Name);

            // Counts all matches, while the list below returns at most MaxResultCount rows after
            // skipping SkipCount.
            var count = await _sampleRepository.GetCountAsync(input.Filter, specification);
            var list = await _sampleRepository.GetListAsync(input.Sorting, input.MaxResultCount, input.SkipCount, input.Filter, specification);

            return new PagedResultDto<SampleDto>(count, ObjectMapper.Map<List<Sample>, List<SampleDto>>(list));
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<SampleDto> CreateAsync(SampleCreateDto input)
        {
            // Validation runs before any repository call, so bad input never reaches the database.
            await CheckCreateOrUpdateDtoAsync(input);

            // 参数校验
            var exist = await _sampleRepository.NameExistAsync(input.Name);

            if (exist)
            {
                throw new UserFriendlyException(L["CMS.Plugin.WareCmsUtilityApi:NameAlreadyExists", input.Name]);
            }

            // Without an explicit Sort, the new entity takes whatever GetMaxSortAsync returns.
            var maxSort = await _sampleRepository.GetMaxSortAsync();
            var sort = input.Sort ?? maxSort;

            var entity = new Sample(GuidGenerator.Create(), input.Code, input.Name, sort, input.Remark);

            // Extra properties are copied onto the entity before insert so they are stored with
            // it.
            input.MapExtraPropertiesTo(entity);

            await _sampleRepository.InsertAsync(entity);

            // 调整顺序
            if (input.Sort != null && entity.Sort != maxSort)
            {
                // Runs only after the insert and only when the caller chose a Sort different from
                // the max value; AdjustSortAsync reloads and renumbers the whole set around this
                // id.
                await AdjustSortAsync(entity.Id, entity.Sort);
            }

            return ObjectMapper.Map<Sample, SampleDto>(entity);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<SampleDto> UpdateAsync(Guid id, SampleUpdateDto input)
        {
            await CheckCreateOrUpdateDtoAsync(input);

            var entity = await _sampleRepository.GetAsync(id);

            // 参数校验
            var exist = await _sampleRepository.NameExistAsync(input.Name, entity.Id);

            if (exist)
            {
                throw new UserFriendlyException(L["CMS.Plugin.WareCmsUtilityApi:NameAlreadyExists", input.Name]);
            }

            // A supplied stamp lets ABP's optimistic concurrency check compare against the version
            // the client edited; when it is null the loaded stamp stays.
            entity.SetConcurrencyStampIfNotNull(input.ConcurrencyStamp);

            input.MapExtraPropertiesTo(entity);

            // Update changes only Code, Name and Remark; the Sort position changes only through
            // AdjustSortAsync.
            entity.Update(input.Code, input.Name, input.Remark);

            await _sampleRepository.UpdateAsync(entity);

            return ObjectMapper.Map<Sample, SampleDto>(entity);
        }

        /// <summary>
        /// 批量克隆
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<List<SampleDto>> CloneAsync(IEnumerable<Guid> ids)
        {
            // Holds the clones made so far; its names are checked alongside the repository so
            // clones in one batch never share a name.
            var samples = new List<Sample>();

            // A null id list yields an empty result without touching the repository.
            if (ids != null)
            {
                // Clones get consecutive positions starting at this value, e.g. a max of 7 and
                // three clones give 7, 8 and 9.
                var sort = await _sampleRepository.GetMaxSortAsync();

                foreach (var id in ids)
                {
                    // Ids that are not found are silently skipped.
                    var entity = await _sampleRepository.FindAsync(id);

                    if (entity != null)
                    {
                        var sampleName = entity.Name + "_副本";
                        var notExist = false;

                        // The suffix is appended again until the name is free, e.g. Name, then
                        // Name plus one suffix, then Name plus two suffixes.
                        while (!notExist)
                        {
                            var exist = await _sampleRepository.NameExistAsync(sampleName);

                            if (exist || samples.Any(x => x.Name == sampleName))
                            {
                                sampleName += "_副本";
                            }
                            else notExist = true;
                        }

                        // 克隆并保存
                        entity = await _sampleRepository.InsertAsync(entity.Clone(GuidGenerator.Create(), sampleName, sort++));

                        // Added right after insert so later iterations see this name as taken.
                        samples.Add(entity);
                    }
                }
            }

            return ObjectMapper.Map<List<Sample>, List<SampleDto>>(samples);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual Task DeleteAsync(Guid id)
        {
            return _sampleRepository.DeleteAsync(id);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task DeleteManyAsync(IEnumerable<Guid> ids)
        {
            foreach (var id in ids)
            {
                // Each id goes through DeleteAsync one at a time, so an override of it applies to
                // bulk deletes too.
                await DeleteAsync(id);
            }
        }

        /// <summary>
        /// 调整顺序
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public virtual async Task AdjustSortAsync(Guid id, int sort)
        {
            // Loads every Sample, unfiltered, ordered by Sort.
            var entities = await _sampleRepository.GetListAsync(nameof(Sample.Sort), int.MaxValue, 0, null, null, false);

            if (entities != null && entities.Any())
            {
                var initSort = 1;

                // First renumbers the current order as 1..n, closing gaps, e.g. positions 2, 5, 9
                // become 1, 2, 3.
                entities.ForEach(x => x.AdjustSort(initSort++));

                var entity = entities.FirstOrDefault(x => x.Id == id);

                // An unknown id leaves only the renumbering, which is still saved below.
                if (entity != null)
                {
                    if (sort == 1)
                    {
                        // Every other entity shifts up by one, e.g. A1 B2 C3 moving C to 1 gives
                        // A2 B3 C1.
                        entities.Where(x => x.Id != id).ToList()?.ForEach(x => x.AdjustSort(x.Sort + 1));
                    }
                    else if (entity.Sort > sort)
                    {
                        // Moving toward the front: others at or after the target slot shift up
                        // one, those before it shift down one, e.g. A1 B2 C3 D4 moving D to 2
                        // gives A0 B3 C4 D2.
                        entities.Where(x => x.Id != id && x.Sort >= sort).ToList()?.ForEach(x => x.AdjustSort(x.Sort + 1));
                        entities.Where(x => x.Id != id && x.Sort < sort).ToList()?.ForEach(x => x.AdjustSort(x.Sort - 1));
                    }
                    else if (entity.Sort < sort)
                    {
                        // Moving toward the back: others after the target slot shift up one, those
                        // at or before it shift down one, e.g. A1 B2 C3 D4 moving A to 3 gives B1
                        // C2 A3 D5.
                        entities.Where(x => x.Id != id && x.Sort > sort).ToList()?.ForEach(x => x.AdjustSort(x.Sort + 1));
                        entities.Where(x => x.Id != id && x.Sort <= sort).ToList()?.ForEach(x => x.AdjustSort(x.Sort - 1));
                    }

                    // Set last so the comparisons above used the entity's renumbered old position.
                    entity.AdjustSort(sort);
                }
            }

            // Saves the whole loaded set, since any entity's position may have changed.
            await _sampleRepository.UpdateManyAsync(entities);
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task ImportAsync(SamplesImportModel input)
        {
            Check.NotNull(input, nameof(input));

            // Rows are sorted into create and update lists first, so every row is validated before
            // any write.
            var sampleCreateDtos = new List<(int RowIndex, SampleCreateDto)>();
            var sampleUpdateDtos = new List<(int RowIndex, Guid Id, SampleUpdateDto)>();

            if (input.Samples != null && input.Samples.Any())
            {
                // Repeated names inside the file abort the import, listing the row numbers for
                // each name; blank names are ignored here.
                var duplicateSamples = input.Samples.Where(x => !x.Name.IsNullOrWhiteSpace()).GroupBy(x => x.Name).Where(x => x.Count() > 1).ToList();

                if (duplicateSamples?.Any() == true)
                {
                    var duplicateSampleMsgs = duplicateSamples.Select(x => $"第 {string.Join(",", x.Select(by => by.RowIndex))} 行：{x.Key}  名称重复");

                    var errorMsg = $"导入失败！配置， " + string.Join(",", duplicateSampleMsgs) + "，终止导入";

                    throw new UserFriendlyException(errorMsg);
                }

                foreach (var sample in input.Samples)
                {
                    // Rows with neither Code nor Name count as empty and are skipped.
                    if (sample.Code.IsNullOrWhiteSpace() && sample.Name.IsNullOrWhiteSpace()) continue;

                    // Name is required because it is the key used to match an existing Sample.
                    if (sample.Name.IsNullOrWhiteSpace())
                    {
                        var errorMsg = $"导入失败！配置，第{sample.RowIndex}行：Sample名称不能为空";
                        throw new UserFriendlyException(errorMsg);
                    }

                    // A row whose name already exists becomes an update of that Sample; otherwise
                    // it becomes a create.
                    var oldSample = await _sampleRepository.FindByNameAsync(sample.Name);

                    if (oldSample != null)
                    {
                        var sampleUpdateDto = new SampleUpdateDto
                        {
                            Code = sample.Code,
                            Name = sample.Name,
                            Remark = sample.Remark
                        };

                        sampleUpdateDtos.Add((sample.RowIndex, oldSample.Id, sampleUpdateDto));
                    }
                    else
                    {
                        // No Sort is set, so imported Samples take the position GetMaxSortAsync
                        // gives.
                        var sampleCreateDto = new SampleCreateDto
                        {
                            Code = sample.Code,
                            Name = sample.Name,
                            Remark = sample.Remark
                        };

                        sampleCreateDtos.Add((sample.RowIndex, sampleCreateDto));
                    }
                }
            }

            // Creates run before updates, and the first failure stops the import with its row
            // number prefixed to the message.
            foreach (var sampleDto in sampleCreateDtos)
            {
                try
                {
                    await CreateAsync(sampleDto.Item2);
                }
                catch (Exception e)
                {
                    var errorMsg = $"导入失败！配置，第{sampleDto.RowIndex}行：{e.Message}，终止导入";

                    throw new UserFriendlyException(errorMsg);
                }
            }

            foreach (var sampleDto in sampleUpdateDtos)
            {
                try
                {
                    await UpdateAsync(sampleDto.Id, sampleDto.Item3);
                }
                catch (Exception e)
                {
                    var errorMsg = $"导入失败！配置，第{sampleDto.RowIndex}行：{e.Message}，终止导入";

                    throw new UserFriendlyException(errorMsg);
                }
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<(Dictionary<string, object>, string)> ExportAsync(GetSamplesInput input)
        {
            Check.NotNull(input, nameof(input));

            if (input.Sorting.IsNullOrWhiteSpace())
            {
                input.Sorting = nameof(Sample.Sort);
            }

            var specification = new SampleSpecification(input.Name);

            // Same query as GetListAsync but without a total count, and with true as the last
            // argument.
            var list = await _sampleRepository.GetListAsync(input.Sorting, input.MaxResultCount, input.SkipCount, input.Filter, specification, true);

            var result = ObjectMapper.Map<List<Sample>, List<SampleDto>>(list);

            // One sheet, keyed by its sheet name, whose rows come from each DTO's GetExportData.
            var sheets = new Dictionary<string, object>
            {
                ["配置"] = result.Select(x => x.GetExportData()).ToList()
            };

            // More than one result gets a list file name, exactly one uses that Sample's name, and
            // none gets a template name.
            var fileName = result.Count > 1 ? "Sample列表" : result.Count == 1 ? result.First()?.Name : "Sample模版";

            return (sheets, fileName);
        }

        #region 数据校验

        /// <summary>
        /// Shared by create and update: Code and Name must be non-blank and within their max
        /// lengths, while Remark may be empty but not longer than its max.
        /// </summary>
        protected Task CheckCreateOrUpdateDtoAsync(SampleCreateOrUpdateDtoBase input)
        {
            Check.NotNull(input, nameof(input));

            Check.NotNullOrWhiteSpace(input.Code, "编号", SampleConsts.MaxCodeLength);

            Check.NotNullOrWhiteSpace(input.Name, "名称", SampleConsts.MaxNameLength);

            Check.Length(input.Remark, "备注", SampleConsts.MaxRemarkLength);


            // The checks are synchronous; a completed task lets callers await it like the other
            // steps.
            return Task.CompletedTask;
        }


        #endregion
    }
}
