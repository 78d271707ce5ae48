/*
 * Specializes the shared plan computer for a ten-position draw whose values run from 1 and never
 * repeat within one draw. Predicted values pass through GetPredictiveValueList and
 * OnProcessPredictiveValueList, are matched against a stage's open values by the match overrides,
 * and are turned into labels by OnComputeDisplayText. The "冠亚和值" position changes several steps:
 * predictions collapse to the sum of the first two values, and size is judged against 11 instead
 * of 5. Behaviour is chosen from string settings in ComputeArgs, and one path also writes back
 * into ComputeArgs.
 */
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Core.Variables;
using Norlanex.Suit.Utilities.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlanex.Suit.Core.Plans
{
	/// <summary>
	/// PK10分析器
	/// </summary>
	public class PK10PlanComputer : BasePlanComputer
	{

		public PK10PlanComputer(string lotteryCode, DynamicItemList dataSource, string planPlayType, string planComputeType, string planComputePosition, int resultNumberCount, int stageRangeCount) : base(lotteryCode, dataSource, planPlayType, planComputeType, planComputePosition, resultNumberCount, stageRangeCount)
		{
			//默认取1000个
			defaultStageNumberComputeCount = 1000;
		}
		/// <summary>
		/// Both constructors set the same default of 1000 stages after the base constructor has
		/// run; the setter can change it later.
		/// </summary>
		public PK10PlanComputer(PlanComputeArgs args) : base(args)
		{
			//默认取1000个
			defaultStageNumberComputeCount = 1000;
		}


		public override bool IsOpenValueCanRepeat
		{
			get
			{
				return false;
			}
		}

		private int defaultStageNumberComputeCount;
		public override int StageNumberComputeCount
		{
			get
			{
				return defaultStageNumberComputeCount;
			}
			set
			{
				defaultStageNumberComputeCount = value;
			}
		}

		/// <summary>
		/// The base turns a stage number into text; when that text equals the current
		/// StageNumberComputeCount it is replaced by "最新", e.g. with the default 1000 a base result
		/// of "1000" shows as "最新".
		/// </summary>
		protected override string OnHandleStageNumber(int number)
		{
			//期数为最大值为最新
			var result = base.OnHandleStageNumber(number);
			if (result == StageNumberComputeCount.ToString())
			{
				return "最新";
			}
			return result;
		}


		/// <summary>
		/// 号码最小值,用于计算区间中间号码
		/// </summary>
		public override int MinBallValue
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// 开奖结果号码数量
		/// </summary>
		public override int LotteryOpenNumberCount
		{
			get
			{
				return 10;
			}
		}

		public override List<IntComputeVariable> ConstNumberVariables
		{
			get
			{
				// Built lazily into the base field on first read and then reused; the third
				// argument runs 0 to 9 in the same order as GetPositionNameByIndex.
				if (constNumberVariables == null)
				{
					constNumberVariables = new List<IntComputeVariable>();
					constNumberVariables.Add(new IntComputeVariable("{第一名}", "{冠军}", 0));
					constNumberVariables.Add(new IntComputeVariable("{第二名}", "{亚军}", 1));
					constNumberVariables.Add(new IntComputeVariable("{第三名}", "{季军}", 2));
					constNumberVariables.Add(new IntComputeVariable("{第四名}", "{第四名}", 3));
					constNumberVariables.Add(new IntComputeVariable("{第五名}", "{第五名}", 4));
					constNumberVariables.Add(new IntComputeVariable("{第六名}", "{第六名}", 5));
					constNumberVariables.Add(new IntComputeVariable("{第七名}", "{第七名}", 6));
					constNumberVariables.Add(new IntComputeVariable("{第八名}", "{第八名}", 7));
					constNumberVariables.Add(new IntComputeVariable("{第九名}", "{第九名}", 8));
					constNumberVariables.Add(new IntComputeVariable("{第十名}", "{第十名}", 9));

				}
				return constNumberVariables;
			}
		}
		/// <summary>
		/// 获取分析号码的原始数值列表
		/// </summary>
		/// <param name="predictiveValue">计算后的预测结果列表</param>
		/// <returns></returns>
		protected override List<int> GetPredictiveValueList(List<int> predictiveValue, int fullListCount = -1)
		{
			// A -1 default means "use ResultNumberCount".
			fullListCount = fullListCount == -1 ? ComputeArgs.ResultNumberCount : fullListCount;

			//球数:冠亚和
			bool isGuanYaHe = ComputeArgs.PlanComputeType != "形态分析" && ComputeArgs.PlanComputeType != "形态分布" && ComputeArgs.PlanComputePosition == "冠亚和值";
			// For the position sum only two values are kept, since only the first two are added
			// below.
			int count = isGuanYaHe ? 2 : fullListCount;
			switch (ComputeArgs.PlanComputeType)
			{
				case "号码012路走势":
				case "012分布":

					count = ComputeArgs.PlanPlayTypeInt;
					break;
			}
			// Surplus values are dropped from the front, so the last count values survive; a
			// shortfall is filled by doMorePredictiveValue.
			while (count < predictiveValue.Count)
			{
				predictiveValue.RemoveAt(0);
			}
			if (count > predictiveValue.Count)
			{
				doMorePredictiveValue(predictiveValue, count - predictiveValue.Count);
			}



			if (isGuanYaHe)
			{
				// Example: kept values 3 and 5 give a single prediction of 8.
				var value = predictiveValue[0] + predictiveValue[1];
				value = processGuanYaHeValue(value);
				predictiveValue = new List<int>() { value };
			}
			return predictiveValue;
		}

		private static int processGuanYaHeValue(int value)
		{
			// Sums of 0 and 1 are moved to 9 and 10, so the result stays out of those two lowest
			// values.
			if (value == 0) { value = 9; }
			if (value == 1) { value = 10; }

			return value;
		}


		/// <summary>
		/// Fallback sums, tried in this order when both pairings below give a sum already taken.
		/// </summary>
		static List<int> moreGuanYaHe = new List<int>() { 10, 11, 9, 12, 8, 13, 7, 6, 13, 5, 14, 4, 15, 3, 16, 17, 2, 18 };
		/// <summary>
		/// 获取分析号码的原始数值列表
		/// </summary>
		/// <param name="preStage">预分析对应的数据阶段</param>
		/// <param name="sourceList">号码分布区间,如1-5,6-10这种区间</param>
		/// <param name="norepeatList">每一组不同的分布</param>
		/// <returns></returns>
		protected override List<int> GetPredictiveValueListForMultiGroup(PlanComputeStage preStage, List<int> sourceList, List<int> norepeatList)
		{
			if (ComputeArgs.PlanComputePosition == "冠亚和值")
			{
				// This write changes ComputeArgs itself, so the play type stays "定位不重复" for later
				// calls.
				ComputeArgs.PlanPlayType = "定位不重复";
				//保证补码不重复，如果重复增1
				var results = new List<int>();
				var groupValues = base.GetPredictiveValueListForMultiGroup(preStage, sourceList, norepeatList);
				for (int i = 0; i < groupValues.Count; i++)
				{
					// Each group value is first paired with the open value at the same index, e.g.
					// 3 and 4 give 7; if 7 is already taken it is paired with the mirrored index
					// instead.
					var sum = processGuanYaHeValue(groupValues[i] + preStage.StageOpenValueList[i]);
					if (!results.Contains(sum))
					{
						results.Add(sum);
						continue;
					}
					// The index 9 - i relies on a ten-value open list and on i staying below ten.
					sum = processGuanYaHeValue(groupValues[i] + preStage.StageOpenValueList[9 - i]);
					if (!results.Contains(sum))
					{
						results.Add(sum);
						continue;
					}
					// If both sums collide, the first fallback value not yet in results is used;
					// if every fallback is taken, nothing is added for this group.
					foreach (var item in moreGuanYaHe)
					{
						if (!results.Contains(item))
						{
							results.Add(item);
							break;
						}
					}
				}
				return results;
			}
			return base.GetPredictiveValueListForMultiGroup(preStage, sourceList, norepeatList);
		}
		protected override void OnProcessPredictiveValueList(List<int> predictiveValue)
		{
			// When AllPossibleValues is set the list is left untouched; otherwise every value is
			// raised by one, e.g. 0 becomes 1.
			if (ComputeArgs.AllPossibleValues != null)
			{
				return;
			}
			for (int i = 0; i < predictiveValue.Count; i++)
			{
				predictiveValue[i] = predictiveValue[i] + 1;
			}
		}


		/// <summary>
		/// 获取匹配步骤的源参数
		/// </summary>
		/// <param name="stage"></param>
		/// <returns></returns>
		public override int[] getSourceNumbersForMatch(List<int> predictiveValue, PlanComputeStage stage)
		{
			// "最大多球序" takes the last five open values, so at least five are needed.
			var count = stage.StageOpenValueList.Count;
			var openValues = stage.StageOpenValueList;
			switch (ComputeArgs.PlanComputePosition)
			{
				case "冠亚和值":
					// The sum of the first two open values, e.g. 4 and 9 give 13.
					return new int[] { openValues[0] + openValues[1] };
				case "最小多球序":
					// The first five open values, in draw order.
					return new int[] { openValues[0], openValues[1], openValues[2], openValues[3], openValues[4] };
				case "最大多球序":
					return new int[] { openValues[count - 5], openValues[count - 4], openValues[count - 3], openValues[count - 2], openValues[count - 1] };
				default:
					return base.getSourceNumbersForMatch(predictiveValue, stage);
			}

		}

		public override bool? MatchPredictiveValue(List<int> predictiveValue, PlanComputeStage stage)
		{
			// Exact types compare only the first PlanPlayTypeInt open values, e.g. 3 uses
			// positions 0 to 2, and skip the base matching.
			if (ComputeArgs.PlanComputeType == "精确分析" || ComputeArgs.PlanComputeType == "精确分布")
			{
				var openValues = stage.StageOpenValueList;
				var sources = new int[ComputeArgs.PlanPlayTypeInt];
				for (int i = 0; i < ComputeArgs.PlanPlayTypeInt; i++)
				{
					sources[i] = openValues[i];
				}
				return this.OnMatchPredictiveValue(predictiveValue, sources);
			}
			else
			{
				return base.MatchPredictiveValue(predictiveValue, stage);
			}
		}

		public override bool? OnMatchDaXiao(List<int> predictiveValue, params int[] sources)
		{
			if (ComputeArgs.PlanComputePosition == "冠亚和值")
			{
				// Sums above 11 count as big; e.g. a sum of 12 and a prediction of 15 are both
				// big, so they match.
				return sources[0] > 11 && predictiveValue[0] > 11 || sources[0] <= 11 && predictiveValue[0] <= 11;
			}
			// Otherwise values above 5 are big, and every compared position must agree in size;
			// the first disagreement returns false.
			for (int i = 0; i < predictiveValue.Count; i++)
			{
				if (sources[i] > 5 && predictiveValue[i] <= 5 || sources[i] <= 5 && predictiveValue[i] > 5)
				{
					return false;
				}
			}
			return true;
		}

		protected override bool OnMatchOther(List<int> predictiveValue, params int[] sources)
		{
			if (ComputeArgs.PlanComputeType == "普选")
			{
				// Play types of 1 to 5 need one equal position and 6 to 9 need at least two; a
				// larger play type falls through to true.
				if (ComputeArgs.PlanPlayTypeInt <= 5)
				{
					return OnMatchPuXuan1_5(predictiveValue, sources);
				}
				else if (ComputeArgs.PlanPlayTypeInt <= 9)
				{
					return OnMatchPuXuan6_9(predictiveValue, sources);
				}
			}
			else if (ComputeArgs.PlanComputeType == "精选")
			{
				return OnMatchJingXuan(predictiveValue, sources);
			}
			return true;
		}

		protected override bool OnMatchLongHu(List<int> predictiveValue, int[] sources)
		{
			// An even prediction means the first source must be greater than the second, an odd
			// one that it must be smaller; equal sources never match.
			return predictiveValue[0] % 2 == 0 && sources[0] > sources[1] || predictiveValue[0] % 2 == 1 && sources[0] < sources[1];
		}

		private bool OnMatchJingXuan(List<int> predictiveValue, int[] sources)
		{
			// The loop length comes from sources, so predictiveValue must hold at least as many
			// values.
			for (int i = 0; i < sources.Length; i++)
			{
				if (predictiveValue[i] != sources[i])
				{
					return false;
				}
			}

			return true;
		}

		private bool OnMatchPuXuan1_5(List<int> predictiveValue, int[] sources)
		{
			for (int i = 0; i < sources.Length; i++)
			{
				// One equal position is enough for a match.
				if (predictiveValue[i] == sources[i])
				{
					return true;
				}
			}
			return false;
		}
		protected bool OnMatchPuXuan6_9(List<int> predictiveValue, int[] sources)
		{
			var sameCount = 0;
			for (int i = 0; i < sources.Length; i++)
			{
				if (predictiveValue[i] == sources[i])
				{
					sameCount++;
				}
				// The check runs inside the loop, so it returns as soon as a second equal position
				// is seen.
				if (sameCount > 1)
				{
					return true;
				}
			}
			return false;
		}


		protected bool OnMatchPuXuan10(List<int> predictiveValue, int[] sources)
		{
			var sameCount = 0;
			for (int i = 0; i < sources.Length; i++)
			{
				if (predictiveValue[i] == sources[i])
				{
					sameCount++;
				}
			}
			// True when no position matches or when every position matches.
			return sameCount == 0 || sameCount == sources.Length;
		}

		#region 定X,X字菜单计算

		/// <summary>
		/// Returns an empty list for every input.
		/// </summary>
		protected override List<string> ComputeDingMaTouZhuResult(List<int> predictiveValue, PlanComputeStage stage)
		{
			return new List<string>();
		}
		#endregion

		#region 计算结果显示文本

		public override string OnComputeDisplayText(List<int> predictiveValue)
		{
			switch (ComputeArgs.PlanComputeType)
			{
				case "定位形态":
				case "形态分布":
					{
						return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value.ToString().PadLeft(2, '0'); }, "号码");
					}
				case "定位012路":
					{
						return this.OnEachComputeDisplayText(predictiveValue, delegate(int value)
						{
							// The label is the index of the first group in datas012 that holds the
							// value, or an empty string if none does.
							for (int i = 0; i < datas012.Count; i++)
							{
								if (datas012[i].Contains(value))
								{
									return i.ToString();
								}
							}
							return "";
						}, "012路");
					}
				case "定位单双":
					{
						return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value % 2 == 0 ? "双" : "单"; }, "奇偶");
					}
				case "定位大小":
					{
						if (ComputeArgs.PlanComputePosition == "冠亚和值")
						{
							// For the sum position the size threshold is 11, matching
							// OnMatchDaXiao.
							return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value > 11 ? "大" : "小"; }, "大小");
						}
						return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value > 5 ? "大" : "小"; }, "大小");
					}
				case "定位龙虎":
					// Even values show as "龙" and odd as "虎", the same parity rule OnMatchLongHu
					// uses.
					return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value % 2 == 0 ? "龙" : "虎"; }, "龙虎");


				case "定位大小单双":
					return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return GetDaXiaoDanShuangValue(value); }, "大小单双");


				case "定位质合":
					return this.OnEachComputeDisplayText(predictiveValue, delegate(int value)
					{
						var label = "质";
						bool isZhi = true;
						// Trial division from 2 up to value - 1; for 1 and 2 the loop never runs,
						// so both get "质".
						for (int i = 2; i < value; i++)
						{
							if (value % i == 0)
							{
								isZhi = false;
								break;
							}
						}
						if (!isZhi)
						{
							label = "合";
						}
						return label;
					}, "质合");


				default:
					return this.OnEachComputeDisplayText(predictiveValue, delegate(int value) { return value.ToString(); }, "号码");
			}
		}

		#endregion

		public override string GetPositionNameByIndex(int position)
		{
			// Indexes 0 to 9 map to the ten position names; anything else gives an empty string.
			if (position == 0) { return "第一名"; }
			if (position == 1) { return "第二名"; }
			if (position == 2) { return "第三名"; }
			if (position == 3) { return "第四名"; }
			if (position == 4) { return "第五名"; }
			if (position == 5) { return "第六名"; }
			if (position == 6) { return "第七名"; }
			if (position == 7) { return "第八名"; }
			if (position == 8) { return "第九名"; }
			if (position == 9) { return "第十名"; }
			return "";
		}
	}
}
