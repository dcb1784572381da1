/*
 * Stores named text values in the setting table, keyed by level, object and name. Key checks the
 * level and builds the Setting that every lookup, upsert and delete uses as its parameters, with
 * ObjectId 0 at System level. ReadPlatformSettings and SystemValue read System rows directly
 * without Key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Settings at each enumSettingLevel level; objectId names the organization, site, group, user
    /// or product, and is not used at System level.
    /// </summary>
    public class SettingSvc : ISetting
    {
        /// <summary>
        /// With include 'names' or 'coll', name is a pattern in which * stands for any text.
        /// </summary>
        public Setting GetSetting(string name, string level, string objectId, string include)
        {
            var key = Key(name, level, objectId);
            // include is compared lowercased. "names" and "coll" go through the pattern match in
            // Find, while "value" and any other value, null included, need an exact name.
            switch ((include ?? "").ToLowerInvariant())
            {
                case "names":
                    return new Setting { Names = Find(key).Select(s => s.Name).ToList() };
                case "coll":
                    return new Setting { Settings = Find(key) };
                case "value":
                    return new Setting { Value = Database.Single<Setting>(Query + " AND Name = @Name", key, "Setting " + name).Value };
                default:
                    return Database.Single<Setting>(Query + " AND Name = @Name", key, "Setting " + name);
            }
        }

        /// <summary>
        /// Creates or replaces the setting; answers the number of records affected.
        /// </summary>
        public string SaveSetting(string name, string settingData, string level, string objectId)
        {
            var key = Key(name, level, objectId);
            key.Value = settingData;
            // The conflict target relies on a unique key over (Level, ObjectId, Name). Saving the
            // same name again replaces its Value, and the statement's row count is answered as
            // text.
            return Database.Execute("INSERT INTO setting (Level, ObjectId, Name, Value) VALUES (@Level, @ObjectId, @Name, @Value) " +
                "ON CONFLICT (Level, ObjectId, Name) DO UPDATE SET Value = @Value", key).ToString();
        }

        public void DeleteSetting(string name, string level, string objectId)
        {
            Database.Execute("DELETE FROM setting WHERE Level = @Level AND ObjectId = @ObjectId AND Name = @Name",
                Key(name, level, objectId), "Setting " + name);
        }

        private const string Query = "SELECT * FROM setting WHERE Level = @Level AND ObjectId = @ObjectId";

        private static List<Setting> Find(Setting key)
        {
            // replace turns * into %, so "SMTP*" matches "SMTPHost" and "SMTPPort". A % or _ in
            // the name keeps its LIKE meaning.
            return Database.Query<Setting>(Query + " AND Name LIKE replace(@Name, '*', '%') ORDER BY Name", key);
        }

        private static Setting Key(string name, string level, string objectId)
        {
            enumSettingLevel parsed;
            // TryParse ignores case and also accepts numbers, so IsDefined is needed to reject a
            // number such as "99" that names no member. Level is stored as the member name, so
            // "system" becomes "System".
            if (!Enum.TryParse(level, true, out parsed) || !Enum.IsDefined(typeof(enumSettingLevel), parsed))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "level must be an enumSettingLevel: " + level);
            return new Setting
            {
                Name = name, Level = parsed.ToString(),
                ObjectId = parsed == enumSettingLevel.System ? 0 : Database.UID(objectId, "objectId")
            };
        }

        /// <summary>
        /// The System-level settings named as its members.
        /// </summary>
        public static PlatformSettings ReadPlatformSettings()
        {
            var settings = new PlatformSettings();
            foreach (var setting in Database.Query<Setting>("SELECT * FROM setting WHERE Level = 'System'"))
            {
                // GetProperty matches names with case, so a row whose name differs in case, or
                // names no property, is skipped.
                var member = typeof(PlatformSettings).GetProperty(setting.Name);
                if (member != null)
                    member.SetValue(settings, Convert.ChangeType(setting.Value, member.PropertyType));
            }
            return settings;
        }

        /// <summary>
        /// One System-level setting's value, or null.
        /// </summary>
        public static string SystemValue(string name)
        {
            return Database.Scalar<string>("SELECT Value FROM setting WHERE Level = 'System' AND Name = @Name", new { Name = name });
        }
    }
}
