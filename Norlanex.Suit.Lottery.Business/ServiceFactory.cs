/*
 * Builds the web service proxies used by the business classes. Each call creates a new instance,
 * which the caller must dispose, and sets its Url from appSettings.
 */
using System.Configuration;
using Norlanex.Suit.Lottery.Business.LotteryService;
using Norlanex.Suit.Lottery.Business.SoftwareUserService;

namespace Norlanex.Suit.Lottery.Business
{
    /// <summary>
    /// 服务工厂
    /// </summary>
    public class ServiceFactory
    {
        /// <summary>
        /// 创建服务
        /// </summary>
        /// <returns>服务对象</returns>
        public static LotteryService.LotteryService CreateSsqService()
        {
            LotteryService.LotteryService service = new LotteryService.LotteryService();
            // A missing SsqServiceUrl key makes the AppSettings indexer return null, which leaves
            // Url null.
            service.Url = ConfigurationManager.AppSettings["SsqServiceUrl"];

            return service;
        }

        /// <summary>
        /// 创建服务
        /// </summary>
        /// <returns>服务对象</returns>
        public static SoftwareUserService.SoftwareUserService CreateSoftwareUserService()
        {
            SoftwareUserService.SoftwareUserService serviceProxy = new SoftwareUserService.SoftwareUserService();
            serviceProxy.Url = ConfigurationManager.AppSettings["SoftwareUserServiceUrl"];

            return serviceProxy;
        }
    }
}
