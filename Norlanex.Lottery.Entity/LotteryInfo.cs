namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 彩种信息
    /// </summary>
    public class LotteryInfo
    {
        /// <summary>
        /// 彩种代码：the LotteryCode values the back end hands out (JiHuaApp.Cache.LotteryCode).
        /// The two ten-ball racing games carry the codes the history window treats as ten-number games
        /// ("SSC", "SSCHK"); every other code is its own name.
        /// </summary>
        public static class ShortNameCode
        {
            /// <summary>北京PK拾</summary>
            public const string BJPK10 = "SSC";
            /// <summary>幸运飞艇（十球赛车）</summary>
            public const string Lunar = "SSCHK";
            /// <summary>重庆时时彩</summary>
            public const string CQSSC = "CQSSC";
            /// <summary>天津时时彩</summary>
            public const string TJSSC = "TJSSC";
            /// <summary>新疆时时彩</summary>
            public const string XJSSC = "XJSSC";
            /// <summary>北京快三彩</summary>
            public const string BJKSC = "BJKSC";
            /// <summary>郑州快三彩</summary>
            public const string ZZKSC = "ZZKSC";
            /// <summary>上海时时乐</summary>
            public const string SHSSLC = "SHSSLC";
            /// <summary>十一选五</summary>
            public const string FiveTen = "FiveTen";
            /// <summary>重庆快乐十分</summary>
            public const string CQKLSF = "CQKLSF";
            /// <summary>广州快乐十分</summary>
            public const string GZKLSF = "GZKLSF";
            /// <summary>北京快乐十分</summary>
            public const string BJKLSF = "BJKLSF";
        }
    }
}
