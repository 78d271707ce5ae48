// Back-end stand-in (not the real back end): the plan channels (计划信道) the hall editor's plan selector offers,
// kept in channels.json of the data folder. Channels are added with the stubs' "addchannel" command (or a test's
// call); the action "GetPlanChannels" answers the channels of the lottery asked for (the account's lottery when
// none is given).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norlanex.Lottery.Entity;

namespace JiHuaStubs.BackEnd
{
    public class BackEndPlanChannels
    {
        public const string FileName = "channels.json";
        private static readonly object sync = new object();
        private readonly string file;

        public BackEndPlanChannels(string dataFolder)
        {
            file = Path.Combine(dataFolder, FileName);
        }

        public List<PlanChannel> All()
        {
            lock (sync)
            {
                return File.Exists(file) ? JsonConvert.DeserializeObject<List<PlanChannel>>(File.ReadAllText(file)) ?? new List<PlanChannel>() : new List<PlanChannel>();
            }
        }

        /// <summary>Adds a channel of the lottery; the name must be new for that lottery.</summary>
        public PlanChannel Add(string lotteryCode, string name, string computeType, string position, string playType,
            int noteCount = 1, int resultNumberCount = 5, int stageRangeCount = 3, string expression = "null")
        {
            if (!BackEndLotteries.IsKnown(lotteryCode))
            {
                throw new ArgumentException("未知的彩种代码: " + lotteryCode);
            }
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(computeType) || string.IsNullOrWhiteSpace(position) || string.IsNullOrWhiteSpace(playType))
            {
                throw new ArgumentException("信道的名称、计算类型、位置和玩法都不能为空");
            }
            if (noteCount <= 0 || resultNumberCount <= 0 || stageRangeCount <= 0)
            {
                throw new ArgumentException("注数、结果个数和期数范围都必须大于0");
            }
            lock (sync)
            {
                var all = All();
                if (all.Any(c => c.LotteryTypeID == lotteryCode && c.PlanChannelName == name.Trim()))
                {
                    throw new ArgumentException("信道已经存在: " + name);
                }
                var channel = new PlanChannel
                {
                    PlanChannelID = all.Count == 0 ? 1 : all.Max(c => c.PlanChannelID) + 1,
                    PlanChannelName = name.Trim(),
                    LotteryTypeID = lotteryCode,
                    PlanComputeType = computeType,
                    PlanComputePosition = position,
                    PlanPlayType = playType,
                    NoteCount = noteCount,
                    ResultNumberCount = resultNumberCount,
                    StageRangeCount = stageRangeCount,
                    Expression = string.IsNullOrEmpty(expression) ? "null" : expression,
                };
                all.Add(channel);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonConvert.SerializeObject(all, Formatting.Indented));
                return channel;
            }
        }
    }

    public partial class BackEndActions
    {
        public const string GetPlanChannels = "GetPlanChannels";

        /// <summary>The actions of this file; null for any other action.</summary>
        private BackEndReply ExecuteChannelAction(BackEndState s, BackEndAccount me, BackEndRequest request)
        {
            switch (request.Action)
            {
                case GetPlanChannels:
                    string lottery = request.Data == null || request.Data.Type == JTokenType.Null ? null : request.Data.ToString();
                    if (string.IsNullOrEmpty(lottery))
                    {
                        lottery = me.LotteryCode;
                    }
                    var channels = new BackEndPlanChannels(store.DataFolder).All().Where(c => c.LotteryTypeID == lottery).OrderBy(c => c.PlanChannelID);
                    return new BackEndReply().WithResult(JArray.FromObject(channels));
                default:
                    return null;
            }
        }
    }
}
