/*
 * Reads and writes one text setting value, keyed by user, product code, setting type and setting
 * name. SingleOrDefaultSetting wraps the stored value in a UserSetting, and InsertOrUpdate writes
 * it back with SQLite's INSERT OR REPLACE.
 */
using System.Data;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.DbCommon;

namespace Norlanex.Suit.Lottery.DataAccess
{
    /// <summary>
    /// 用户设置（表 UserSetting，按 用户、产品、类型、名称 一行）
    /// </summary>
    public class UserSettingDal : DataAccessBase
    {
        /// <summary>
        /// 读一项设置，没有时返回 null
        /// </summary>
        public UserSetting SingleOrDefaultSetting(int userId, string productCode, string settingType, string settingName)
        {
            using (DbFactory db = CreateDbFactory())
            {
                DataTable table = db.ExecuteDataTable("SELECT SettingValue FROM UserSetting WHERE UserID = @p0 AND ProductCode = @p1 AND SettingType = @p2 AND SettingName = @p3", userId, productCode, settingType, settingName);
                // No matching row gives null.
                if (table.Rows.Count == 0)
                {
                    return null;
                }
                // Only SettingValue is set here. A row whose value is NULL still gives a
                // UserSetting, with SettingValue null, because DBNull is not a string.
                return new UserSetting { SettingValue = table.Rows[0][0] as string };
            }
        }

        /// <summary>
        /// 写一项设置：已有则更新值，没有则新增
        /// </summary>
        public void InsertOrUpdate(int userId, string productCode, string settingType, string settingValue, string settingName)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // The method takes the value before the name, but the columns list the name first,
                // so the arguments are reordered: @p3 is settingName and @p4 is settingValue.
                db.ExecuteNonQuery("INSERT OR REPLACE INTO UserSetting (UserID, ProductCode, SettingType, SettingName, SettingValue) VALUES (@p0, @p1, @p2, @p3, @p4)", userId, productCode, settingType, settingName, settingValue);
            }
        }
    }
}
