/*
 * Maps the `folders` table to Folder objects through the shared Database instance, reading each
 * row by column position. Reads do not load the parent; they attach the ParentItem the caller
 * passes. Writes take the parent id from folder.parentId instead. Save picks insert or update with
 * a lookup by id. Parameters travel as strings in a NameValueCollection keyed by parameter name,
 * with booleans written as "1" or "0".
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
    public class FolderRepository
    {
        /// <summary>
        /// Returns the folders under parent.id sorted by name, or an empty list when there are
        /// none.
        /// </summary>
        public static List<Folder> ListByParent(ParentItem parent)
        {
            string statement = "SELECT `id`, `name`, `is_active` FROM `folders` WHERE `parent_id`=@parent_id ORDER BY `name`";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@parent_id", parent.id.ToString());

            List<Folder> folders = new List<Folder>();
            foreach (DataRow row in Database.GetInstance().QueryTable(statement, dataSet).Rows)
            {
                // Indexes 0 to 2 follow the SELECT column order, so reordering the SELECT means
                // changing them too.
                folders.Add(new Folder()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    name = DataRowExtensions.GetString(row, 1),
                    isActive = DataRowExtensions.GetBool(row, 2),
                    parent = parent
                });
            }
            return folders;
        }

        /// <summary>
        /// The lookup uses only the id; parent is attached to the result and not checked against
        /// the row. Returns null when no row matches.
        /// </summary>
        public static Folder GetById(Guid id, ParentItem parent)
        {
            string statement = $"SELECT `id`, `name`, `is_active` FROM `folders` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());

            DataTable dataTable = Database.GetInstance().QueryTable(statement, dataSet);
            if (0 < dataTable.Rows.Count)
            {
                DataRow row = dataTable.Rows[0];
                return new Folder()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    name = DataRowExtensions.GetString(row, 1),
                    isActive = DataRowExtensions.GetBool(row, 2),
                    parent = parent
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Costs two round trips: one lookup, then one write. The parent argument reaches only the
        /// lookup, and the write stores folder.parentId.
        /// </summary>
        public static void Save(Folder folder, ParentItem parent)
        {
            if(null == GetById(folder.id, parent))
            {
                Insert(folder);
            }
            else
            {
                Update(folder);
            }
        }

        public static void Insert(Folder folder)
        {
            string statement = @"INSERT INTO `folders` (`id`, `name`, `is_active`, `parent_id`) VALUES (@id, @name, @is_active, @parent_id)";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", folder.id.ToString());
            dataSet.Add("@name", folder.name);
            dataSet.Add("@is_active", folder.isActive ? "1" : "0");
            dataSet.Add("@parent_id", folder.parentId.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        public static void Update(Folder folder)
        {
            string statement = @"UPDATE `folders` SET `name`=@name, `is_active`=@is_active, `parent_id`=@parent_id WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", folder.id.ToString());
            dataSet.Add("@name", folder.name);
            dataSet.Add("@is_active", folder.isActive ? "1" : "0");
            dataSet.Add("@parent_id", folder.parentId.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Deletes only the row with this id; a missing id is not reported.
        /// </summary>
        internal static void Delete(Guid id)
        {
            string statement = @"DELETE FROM `folders` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Counts every folder regardless of parent, and returns 0 if the query yields no row.
        /// </summary>
        public static int Count()
        {
            string statement = "SELECT COUNT(`id`) AS `cnt` FROM `folders`";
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
