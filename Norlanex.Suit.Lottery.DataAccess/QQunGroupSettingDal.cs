/*
 * Stores and loads one QQ group push setting per name, product code and user as a single XML text
 * column. Save serializes the whole object with the shared converter and writes it in one
 * statement, and SingleOrDefaultByName reads the text back and deserializes it. Each call opens
 * and disposes its own DbFactory from CreateDbFactory.
 */
using System;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.Utilities.Converts;

namespace Norlanex.Suit.Lottery.DataAccess
{
    /// <summary>
    /// QQ 群推送设置（表 QQunGroupSetting；整个设置连同群列表以 XML 保存）
    /// </summary>
    public class QQunGroupSettingDal : DataAccessBase
    {
        /// <summary>
        /// One converter built for QQunGroupSetting is shared by every instance, so its
        /// XmlSerializer is created only once.
        /// </summary>
        private static readonly XmlConverter converter = new XmlConverter(typeof(QQunGroupSetting));

        /// <summary>
        /// 读指定名称的设置，没有时返回 null
        /// </summary>
        public QQunGroupSetting SingleOrDefaultByName(string name, string productCode, int userId)
        {
            using (DbFactory db = CreateDbFactory())
            {
                string xml = db.ExecuteScalar("SELECT SettingData FROM QQunGroupSetting WHERE Name = @p0 AND ProductCode = @p1 AND UserID = @p2", name, productCode, userId) as string;
                // Anything other than a string, null included, gives null without an attempt to
                // parse it.
                return xml == null ? null : converter.ConvertFrom<QQunGroupSetting>(xml);
            }
        }

        /// <summary>
        /// 保存指定名称的设置（覆盖旧的）
        /// </summary>
        public void Save(string name, string productCode, int userId, QQunGroupSetting setting)
        {
            using (DbFactory db = CreateDbFactory())
            {
                // INSERT OR REPLACE is SQLite syntax: when the new row clashes with an existing
                // row on a unique constraint, the old row is deleted first. The setting and its
                // UpdateTime (local time as text) are therefore replaced as a whole.
                db.ExecuteNonQuery("INSERT OR REPLACE INTO QQunGroupSetting (Name, ProductCode, UserID, SettingData, UpdateTime) VALUES (@p0, @p1, @p2, @p3, @p4)", name, productCode, userId, converter.ConvertTo(setting), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
}
