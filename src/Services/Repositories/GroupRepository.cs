/*
 * Maps the `groups` table to ProductGroup objects through the shared Database instance, reading
 * each row by column position. Groups have no parent column, so every loaded group has parent set
 * to null. Save picks insert or update with a lookup by id. Booleans are written as "1" or "0".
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
    public class GroupRepository
    {
        /// <summary>
        /// Returns all groups sorted by name, or an empty list when the table is empty.
        /// </summary>
        public static List<ProductGroup> GetAll()
        {
            string statement = "SELECT `id`, `name`, `is_active` FROM `groups` ORDER BY `name`";
            List<ProductGroup> productGroups = new List<ProductGroup>();
            foreach (DataRow row in Database.GetInstance().QueryTable(statement, null).Rows)
            {
                // Indexes 0 to 2 follow the SELECT column order.
                productGroups.Add(new ProductGroup()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    name = DataRowExtensions.GetString(row, 1),
                    isActive = DataRowExtensions.GetBool(row, 2),
                    parent = null
                });
            }

            return productGroups;
        }

        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public static ProductGroup GetById(Guid id)
        {
            string statement = $"SELECT `id`, `name`, `is_active` FROM `groups` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());
            
            DataTable dataTable = Database.GetInstance().QueryTable(statement, dataSet);
            if (0 < dataTable.Rows.Count)
            {
                DataRow row = dataTable.Rows[0];
                return new ProductGroup()
                {
                    id = DataRowExtensions.GetGuid(row, 0),
                    name = DataRowExtensions.GetString(row, 1),
                    isActive = DataRowExtensions.GetBool(row, 2),
                    parent = null
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Costs two round trips: a lookup by id, then either an INSERT or an UPDATE.
        /// </summary>
        public static void Save(ProductGroup productGroup)
        {
            if(null == GetById(productGroup.id))
            {
                Insert(productGroup);
            }
            else
            {
                Update(productGroup);
            }
        }

        public static void Insert(ProductGroup productGroup)
        {
            string statement = @"INSERT INTO `groups` (`id`, `name`, `is_active`) VALUES (@id, @name, @is_active)";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", productGroup.id.ToString());
            dataSet.Add("@name", productGroup.name);
            dataSet.Add("@is_active", productGroup.isActive ? "1" : "0");
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Rewrites name and is_active; an id with no row changes nothing and raises nothing here.
        /// </summary>
        public static void Update(ProductGroup productGroup)
        {
            string statement = @"UPDATE `groups` SET `name`=@name, `is_active`=@is_active WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", productGroup.id.ToString());
            dataSet.Add("@name", productGroup.name);
            dataSet.Add("@is_active", productGroup.isActive ? "1" : "0");
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }

        /// <summary>
        /// Deletes only the row with this id; a missing id is not reported.
        /// </summary>
        internal static void Delete(Guid id)
        {
            string statement = @"DELETE FROM `groups` WHERE `id`=@id";
            NameValueCollection dataSet = new NameValueCollection();
            dataSet.Add("@id", id.ToString());
            Database.GetInstance().ExecuteWithParameters(statement, dataSet);
        }
    }
}
