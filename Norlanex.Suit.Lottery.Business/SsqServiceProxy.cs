/*
 * Requests recent draw data from the service that ServiceFactory.CreateSsqService creates, and
 * parses the string reply into a typed ResponseResult of HistoryLotteryMapping.
 */
using Norlanex.Suit.Lottery.Business.LotteryService;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Exceptions;
using System;

namespace Norlanex.Suit.Lottery.Business
{
    /// <summary>
    /// 福彩双色球服务代理
    /// </summary>
    public class SsqServiceProxy
    {
        /// <summary>
        /// 获取最近的开奖数据
        /// </summary>
        /// <param name="stageNumber">期数</param>
        /// <returns>响应结果</returns>
        public static ResponseResult<HistoryLotteryMapping> GetLastSsqData(int stageNumber)
        {
            ResponseResult<HistoryLotteryMapping> response = null;
            try
            {
                using (LotteryService.LotteryService service = ServiceFactory.CreateSsqService())
                {
                    string strResponse = service.GetLastSsqData(stageNumber, true);
                    response = ResponseResult<HistoryLotteryMapping>.FromString(strResponse);
                }
            }
            catch (Exception ex)
            {
                // Unlike LoginLogicBase, failures are not turned into a response. The exception is
                // rethrown as a GJOperateException of type Request, with the original as its inner
                // exception, so callers must catch it.
                throw new GJOperateException(ExceptionOperateType.Request, ex.Message, ex);
            }

            return response;
        }
    }
}
