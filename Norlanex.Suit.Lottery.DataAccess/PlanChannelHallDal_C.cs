/*
 * Stores plan-hall data in the local database. Halls are kept as JSON in PlanChannelHall and
 * replaced wholesale together with their version row. Each hall's begin stage number lives in a
 * separate table keyed by creator and hall, and GetHalls joins it back in. Per-plan begin stages
 * form another replaceable set keyed by hall, product code and lottery code. Every method opens
 * and disposes its own factory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.DbCommon;

namespace Norlanex.Suit.Lottery.DataAccess
{
    /// <summary>
    /// 计划厅的本地数据：大厅列表及其版本、大厅的起始期号、各方案的起始期号
    /// </summary>
    public class PlanChannelHallDal_C : DataAccessBase
    {
        /// <summary>
        /// 大厅列表版本在 SystemVersion 表中的键
        /// </summary>
        public const string HallVersionKey = "halls";

        /// <summary>
        /// 用服务端的大厅列表替换本地的大厅列表，并记下房间创建者的大厅版本（只保留这一个版本）
        /// </summary>
        public void SaveHalls(int roomUserId, List<PlanChannelHall> halls, string version)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // The deletes and inserts share one transaction, so an exception before Commit
                // leaves the previous halls and version as they were.
                db.BeginTransaction();
                db.ExecuteNonQuery("DELETE FROM PlanChannelHall");
                db.ExecuteNonQuery("DELETE FROM SystemVersion WHERE VersionKey = @p0", HallVersionKey);
                foreach (PlanChannelHall hall in halls)
                {
                    // The whole hall is stored as JSON in HallData; the ID columns are copied out
                    // for the join in GetHalls.
                    db.ExecuteNonQuery("INSERT OR REPLACE INTO PlanChannelHall (PlanChannelHallID, RoomUserID, CreateUserID, HallData) VALUES (@p0, @p1, @p2, @p3)", hall.PlanChannelHallID, roomUserId, hall.CreateUserID, JsonConvert.SerializeObject(hall));
                }
                db.ExecuteNonQuery("INSERT INTO SystemVersion (UserID, VersionKey, VersionValue) VALUES (@p0, @p1, @p2)", roomUserId, HallVersionKey, version);
                db.Commit();
            }
        }

        /// <summary>
        /// 本地保存的大厅（按保存顺序），带各自的起始期号
        /// </summary>
        public List<PlanChannelHall> GetHalls()
        {
            List<PlanChannelHall> halls = new List<PlanChannelHall>();
            using (DbFactory db = CreateDbFactory())
            {
                // The LEFT JOIN keeps halls that have no begin stage row, and ordering by rowid
                // returns them in insert order.
                DataTable table = db.ExecuteDataTable("SELECT h.HallData, b.LastBeginStageNumber FROM PlanChannelHall h LEFT JOIN PlanChannelHallBeginStage b ON b.PlanChannelHallID = h.PlanChannelHallID AND b.CreateUserID = h.CreateUserID ORDER BY h.rowid");
                foreach (DataRow row in table.Rows)
                {
                    PlanChannelHall hall = JsonConvert.DeserializeObject<PlanChannelHall>((string)row[0]);
                    // Without a begin stage row, the value stays as deserialized from HallData.
                    if (row[1] != DBNull.Value)
                    {
                        hall.LastBeginStageNumber = (string)row[1];
                    }
                    halls.Add(hall);
                }
            }
            return halls;
        }

        /// <summary>
        /// 保存大厅的起始期号（按大厅创建者）
        /// </summary>
        public void UpdateHallLastbeginstagenumber(int createUserId, PlanChannelHall hall)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // GetHalls matches on the hall's CreateUserID, so createUserId must be that
                // creator's ID for the value to be read back. This is a single statement and runs
                // without a transaction.
                db.ExecuteNonQuery("INSERT OR REPLACE INTO PlanChannelHallBeginStage (CreateUserID, PlanChannelHallID, LastBeginStageNumber) VALUES (@p0, @p1, @p2)", createUserId, hall.PlanChannelHallID, hall.LastBeginStageNumber);
            }
        }

        /// <summary>
        /// 大厅各方案的起始期号：方案编号 → 期号；没有时为空
        /// </summary>
        public Dictionary<int, int> getBeginStages(int hallId, string productCode, string lotteryCode)
        {
            Dictionary<int, int> stages = new Dictionary<int, int>();
            using (DbFactory db = CreateDbFactory())
            {
                // Null codes are stored and matched as empty strings, the same way
                // UpdateBeginStages writes them.
                DataTable table = db.ExecuteDataTable("SELECT RefID, BeginStage FROM PlanRefBeginStage WHERE PlanChannelHallID = @p0 AND ProductCode = @p1 AND LotteryCode = @p2", hallId, productCode ?? "", lotteryCode ?? "");
                foreach (DataRow row in table.Rows)
                {
                    // If two rows share a RefID, the later one wins.
                    stages[Convert.ToInt32(row[0])] = Convert.ToInt32(row[1]);
                }
            }
            return stages;
        }

        /// <summary>
        /// 用给定的 方案编号 → 期号 替换大厅各方案的起始期号
        /// </summary>
        public void UpdateBeginStages(string hallId, string productCode, string lotteryCode, Dictionary<int, int> refIdToStage)
        {
            // A non-numeric hallId throws here, before any connection is opened.
            int id = int.Parse(hallId);
            using (DbFactory db = CreateDbFactory())
            {
                db.BeginTransaction();
                // The old set is deleted and the new one inserted in one transaction, so an empty
                // dictionary just clears it.
                db.ExecuteNonQuery("DELETE FROM PlanRefBeginStage WHERE PlanChannelHallID = @p0 AND ProductCode = @p1 AND LotteryCode = @p2", id, productCode ?? "", lotteryCode ?? "");
                foreach (KeyValuePair<int, int> pair in refIdToStage)
                {
                    db.ExecuteNonQuery("INSERT INTO PlanRefBeginStage (PlanChannelHallID, ProductCode, LotteryCode, RefID, BeginStage) VALUES (@p0, @p1, @p2, @p3, @p4)", id, productCode ?? "", lotteryCode ?? "", pair.Key, pair.Value);
                }
                db.Commit();
            }
        }
    }
}
