/*
 * Reads and writes the current user database through a DbFactory from
 * DataAccessBase.FuncDbFactory. Version rows are cached in memory and refreshed only by
 * LoadVersionsCache, so version lookups reflect the last load; UpdateHalls reloads after saving.
 * The history and warehouse queries filter by the lottery code, user ID and product code held in
 * JiHuaApp.Cache, so those must be set before calling them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.Lottery.DataAccess;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 当前用户库（SqliteDbFactory.ConnectString 指向的库）中的数据：
    /// 版本表 SystemVersion、开奖历史 HistoryStage、计划厅、公式仓库
    /// </summary>
    public class JiHuaBusinessCache
    {
        /// <summary>
        /// Both the write format and the exact read format for OpenTime; changing it makes earlier
        /// rows fail ParseExact in LoadHistoryStages.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Keyed "UserID|VersionKey", for example "0|client". It is empty until LoadVersionsCache
        /// runs, so lookups return null before then.
        /// </summary>
        private Dictionary<string, string> versions = new Dictionary<string, string>();

        private static DbFactory CreateDbFactory()
        {
            return DataAccessBase.FuncDbFactory(null);
        }

        /// <summary>
        /// 重新读取当前库的版本表
        /// </summary>
        public void LoadVersionsCache()
        {
            // Built into a new map and swapped in at the end, so readers never see a half-filled
            // map, and a failed query keeps the old cache. Keys come from the two column values
            // joined by "|". For duplicate keys, the later row wins, and a non-string VersionValue
            // becomes null.
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            using (DbFactory db = CreateDbFactory())
            {
                foreach (DataRow row in db.ExecuteDataTable("SELECT UserID, VersionKey, VersionValue FROM SystemVersion").Rows)
                {
                    loaded[row[0] + "|" + row[1]] = row[2] as string;
                }
            }
            versions = loaded;
        }

        /// <summary>
        /// 系统版本："server"（模板库的版本）或 "client"（本库已升级到的版本），格式 "PB-V-&lt;n&gt;"；没有时为 null
        /// </summary>
        public string GetLastSystemVersion(string kind)
        {
            string value;
            // System versions are the rows stored under user 0.
            return versions.TryGetValue("0|" + kind, out value) ? value : null;
        }

        /// <summary>
        /// 取版本：key 为 "server"/"client" 时是系统版本；其他的键（"MyHalls"、"RoomHalls"、"PlanChannelHall" 等）
        /// 都指 UpdateHalls 为房间创建者 userId 保存的计划厅列表版本。没有时返回 null。reload 为 true 时先重读版本表。
        /// </summary>
        public VersionInfo GetVersionInfoFromCache(int userId, string key, bool reload = false)
        {
            if (reload)
            {
                LoadVersionsCache();
            }
            // Every key other than "server" and "client" maps to the same per-user hall version,
            // so "MyHalls" and "RoomHalls" return the same value. For system keys, userId is
            // ignored. A stored null is treated as missing.
            bool isSystem = key == "server" || key == "client";
            string value;
            if (!versions.TryGetValue(isSystem ? "0|" + key : userId + "|" + PlanChannelHallDal_C.HallVersionKey, out value) || value == null)
            {
                return null;
            }
            return new VersionInfo { VersionValue = value };
        }

        /// <summary>
        /// 保存服务端的计划厅列表及其版本，并刷新 JiHuaApp.Cache.MyHalls
        /// </summary>
        public void UpdateHalls(int roomCreatorUserId, List<PlanChannelHall> halls, string version)
        {
            // Order matters: save, reload versions so the new hall version is visible, then
            // rebuild MyHalls for the logged-in user (not roomCreatorUserId) with every saved
            // hall. A null list is saved as empty.
            new PlanChannelHallDal_C().SaveHalls(roomCreatorUserId, halls ?? new List<PlanChannelHall>(), version);
            LoadVersionsCache();
            JiHuaApp.Cache.MyHalls = GetMyHalls(JiHuaApp.Cache.UserID, false);
        }

        /// <summary>
        /// 本地保存的计划厅；onlyCreated 为 true 时只取 userId 创建的
        /// </summary>
        public List<PlanChannelHall> GetMyHalls(int userId, bool onlyCreated)
        {
            List<PlanChannelHall> halls = new PlanChannelHallDal_C().GetHalls();
            if (onlyCreated)
            {
                // All halls are loaded first and then filtered in memory by CreateUserID.
                halls.RemoveAll(h => h.CreateUserID != userId);
            }
            return halls;
        }

        /// <summary>
        /// 本地保存的当前彩种开奖历史，最新一期在前
        /// </summary>
        public List<PlanComputeStage> LoadHistoryStages()
        {
            List<PlanComputeStage> stages = new List<PlanComputeStage>();
            using (DbFactory db = CreateDbFactory())
            {
                // ORDER BY DESC gives the same newest-first order as HistoryStages. A null
                // LotteryCode is queried as "", matching rows saved under "". A stored time not in
                // TimeFormat makes ParseExact throw.
                DataTable table = db.ExecuteDataTable("SELECT FullStageNumber, StageOpenFullValue, OpenTime FROM HistoryStage WHERE LotteryCode = @p0 ORDER BY FullStageNumber DESC", JiHuaApp.Cache.LotteryCode ?? "");
                foreach (DataRow row in table.Rows)
                {
                    stages.Add(new PlanComputeStage
                    {
                        FullStageNumber = Convert.ToInt32(row[0]),
                        StageOpenFullValue = (string)row[1],
                        OpenTime = DateTime.ParseExact((string)row[2], TimeFormat, CultureInfo.InvariantCulture)
                    });
                }
            }
            return stages;
        }

        /// <summary>
        /// 把开奖数据存入当前彩种的历史（同一期覆盖），全部成功或全部不存
        /// </summary>
        public void SaveHistoryStages(List<PlanComputeStage> stages)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // Commit runs only after every insert. An exception from any insert skips Commit
                // and reaches the caller; MergeHistoryStages turns it into false.
                db.BeginTransaction();
                foreach (PlanComputeStage stage in stages)
                {
                    // The time is written as TimeFormat text with invariant culture, which is
                    // exactly what LoadHistoryStages parses back.
                    db.ExecuteNonQuery("INSERT OR REPLACE INTO HistoryStage (LotteryCode, FullStageNumber, StageOpenFullValue, OpenTime) VALUES (@p0, @p1, @p2, @p3)",
                        JiHuaApp.Cache.LotteryCode ?? "", stage.FullStageNumber, stage.StageOpenFullValue, stage.OpenTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
                }
                db.Commit();
            }
        }

        /// <summary>
        /// 当前用户在当前产品下的参数方案仓库
        /// </summary>
        public List<PlanFormulaWareHouse> GetMyWareHouses()
        {
            List<PlanFormulaWareHouse> list = new List<PlanFormulaWareHouse>();
            using (DbFactory db = CreateDbFactory())
            {
                // Ordered by WareHouseID. NULL text columns become null through the as casts,
                // while a NULL WareHouseID would make Convert.ToInt32 throw.
                DataTable table = db.ExecuteDataTable("SELECT WareHouseID, WareHouseName, Expression, PlanPlayType, PlanComputeType, PlanComputePosition FROM PlanFormulaWareHouse WHERE UserID = @p0 AND ProductCode = @p1 ORDER BY WareHouseID", JiHuaApp.Cache.UserID, JiHuaApp.Cache.ProductCode ?? "");
                foreach (DataRow row in table.Rows)
                {
                    list.Add(new PlanFormulaWareHouse
                    {
                        WareHouseID = Convert.ToInt32(row[0]),
                        WareHouseName = row[1] as string,
                        Expression = row[2] as string,
                        PlanPlayType = row[3] as string,
                        PlanComputeType = row[4] as string,
                        PlanComputePosition = row[5] as string
                    });
                }
            }
            return list;
        }
    }
}
