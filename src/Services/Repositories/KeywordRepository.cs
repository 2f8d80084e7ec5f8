/*
 * Maps the `keywords` table to Keyword objects through the shared Database instance, reading each
 * row by column position. Reads attach the Folder the caller passes instead of loading it. Writes
 * take parent_id from keyword.folder.id, so keyword.folder must be set before Insert, Update or
 * Save. Save picks insert or update with a lookup by id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using TextInflate.Datas;
using System.Data.SQLite;

namespace TextInflate.Services.Repositories
{
    public class KeywordRepository
    {
        /// <summary>
        /// Returns the keywords whose parent_id equals folder.id, sorted by keyword text, or an
        /// empty list.
        /// </summary>
        public static List<Keyword> ListByParent(Folder folder)
        {
            string statement = "SELECT `id`, `keyword`, `description`, `full_text`, `type` FROM `keywords` WHERE `parent_id`=@parent_id ORDER BY `keyword`";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@parent_id", folder.id.ToString());

            List<Keyword> keywords = new List<Keyword>();
            foreach (DataRow row in Database.GetInstance().QueryTable(statement, dataSet).Rows)
            {
                // Indexes 0 to 4 follow the SELECT column order. type is read and stored as a
                // plain string.
                keywords.Add(new Keyword()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    keyword = DataRowExtensions.GetString(row, 1),
                    description = DataRowExtensions.GetString(row, 2),
                    fullText = DataRowExtensions.GetString(row, 3),
                    type = DataRowExtensions.GetString(row, 4),
                    folder = folder
                });
            }
            return keywords;
        }

        /// <summary>
        /// The lookup uses only the id; folder is attached to the result and not checked against
        /// the row's parent_id. Returns null when no row matches.
        /// </summary>
        public static Keyword GetById(Guid id, Folder folder)
        {
            string statement = $"SELECT `id`, `keyword`, `description`, `full_text`, `type` FROM `keywords` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());

            DataTable dataTable = Database.GetInstance().QueryTable(statement, dataSet);
            if (0 < dataTable.Rows.Count)
            {
                DataRow row = dataTable.Rows[0];
                return new Keyword()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    keyword = DataRowExtensions.GetString(row, 1),
                    description = DataRowExtensions.GetString(row, 2),
                    fullText = DataRowExtensions.GetString(row, 3),
                    type = DataRowExtensions.GetString(row, 4),
                    folder = folder
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The folder argument reaches only the lookup, and the write uses keyword.folder. Costs
        /// two round trips.
        /// </summary>
        public static void Save(Keyword keyword, Folder folder)
        {
            if (null == GetById(keyword.id, folder))
            {
                Insert(keyword);
            }
            else
            {
                Update(keyword);
            }
        }

        public static void Insert(Keyword keyword)
        {
            // The parameter names in the statement must match the collection keys. The order of
            // the Add calls does not matter.
            string statement = @"INSERT INTO `keywords` (`id`, `parent_id`, `keyword`, `description`, `full_text`, `type`) VALUES (@id, @parent_id, @keyword, @description, @full_text, @type)";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", keyword.id.ToString());
            dataSet.Add("@keyword", keyword.keyword);
            dataSet.Add("@description", keyword.description);
            dataSet.Add("@full_text", keyword.fullText);
            dataSet.Add("@type", keyword.type);
            // Dereferences keyword.folder, so a keyword without a folder cannot be inserted.
            dataSet.Add("@parent_id", keyword.folder.id.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        public static void Update(Keyword keyword)
        {
            // Rewrites every column but id, so an update can also move the keyword to another
            // folder.
            string statement = @"UPDATE `keywords` SET `parent_id`=@parent_id, `keyword`=@keyword, `description`=@description, `full_text`=@full_text, `type`=@type WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", keyword.id.ToString());
            dataSet.Add("@keyword", keyword.keyword);
            dataSet.Add("@description", keyword.description);
            dataSet.Add("@full_text", keyword.fullText);
            dataSet.Add("@type", keyword.type);
            dataSet.Add("@parent_id", keyword.folder.id.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Deletes only the row with this id; a missing id is not reported.
        /// </summary>
        internal static void Delete(Guid id)
        {
            string statement = @"DELETE FROM `keywords` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Counts keywords in all folders, and returns 0 if the query yields no row.
        /// </summary>
        public static int Count()
        {
            string statement = "SELECT COUNT(`id`) AS `cnt` FROM `keywords`";
            DataTable dataTable = Database.GetInstance().QueryTable(statement, null);
            if (0 < dataTable.Rows.Count)
            {
                DataRow row = dataTable.Rows[0];
                return DataRowExtensions.GetInt(row, 0);
            }
            return 0;
        }
    }
}
