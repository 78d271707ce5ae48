/*
 * Keeps a user's favourite plan hall ids per product code, one row per hall, and every method
 * opens its own DbFactory. GetAllFavoriteIds returns the ids in the order they were added.
 * IsExists and Insert guard against duplicates, and Delete and Clear remove one favourite or all
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norlanex.Suit.DbCommon;

namespace Norlanex.Suit.Lottery.DataAccess
{
    /// <summary>
    /// 用户收藏的计划厅（表 UserHallFavorite）
    /// </summary>
    public class UserHallFavoriteDal : DataAccessBase
    {
        public List<int> GetAllFavoriteIds(string productCode, int userId)
        {
            List<int> ids = new List<int>();
            using (DbFactory db = CreateDbFactory())
            {
                // CreateTime is stored as "yyyy-MM-dd HH:mm:ss.fff" text, which sorts the same way
                // as time, so ids come back in the order they were added. Ties fall back to the
                // hall id.
                foreach (DataRow row in db.ExecuteDataTable("SELECT PlanChannelHallID FROM UserHallFavorite WHERE ProductCode = @p0 AND UserID = @p1 ORDER BY CreateTime, PlanChannelHallID", productCode, userId).Rows)
                {
                    // Convert.ToInt32 throws InvalidCastException for a DBNull hall id rather than
                    // skipping the row.
                    ids.Add(Convert.ToInt32(row[0]));
                }
            }
            return ids;
        }

        public bool IsExists(string productCode, int userId, int hallId)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // True whenever ExecuteScalar gives back something other than null, which is what
                // a matching row yields for SELECT 1.
                return db.ExecuteScalar("SELECT 1 FROM UserHallFavorite WHERE ProductCode = @p0 AND UserID = @p1 AND PlanChannelHallID = @p2", productCode, userId, hallId) != null;
            }
        }

        public void Insert(string productCode, int userId, int hallId)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // INSERT OR IGNORE skips a row that clashes with a unique constraint, so a
                // favourite added twice keeps its first CreateTime and place. The milliseconds
                // keep favourites added within the same second in order.
                db.ExecuteNonQuery("INSERT OR IGNORE INTO UserHallFavorite (ProductCode, UserID, PlanChannelHallID, CreateTime) VALUES (@p0, @p1, @p2, @p3)", productCode, userId, hallId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            }
        }

        public void Delete(string productCode, int userId, int hallId)
        {
            using (DbFactory db = CreateDbFactory())
            {
                db.ExecuteNonQuery("DELETE FROM UserHallFavorite WHERE ProductCode = @p0 AND UserID = @p1 AND PlanChannelHallID = @p2", productCode, userId, hallId);
            }
        }

        public void Clear(string productCode, int userId)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // Only this product's favourites of the user are removed; other product codes keep
                // theirs.
                db.ExecuteNonQuery("DELETE FROM UserHallFavorite WHERE ProductCode = @p0 AND UserID = @p1", productCode, userId);
            }
        }
    }
}
