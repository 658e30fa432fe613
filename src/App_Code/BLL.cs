/*
 * Maps rows of the Users, WapNoverNVedio and School_Daren tables to model objects and writes
 * changes back. Every read and write goes through SqlHelper.Query, which binds the given values as
 * @p0, @p1 and so on and returns rows already loaded into a DataTable. Lookup helpers join a fixed
 * WHERE fragment from their callers to the query and pass the searched value as @p0.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
using EvreTix.Model;
namespace EvreTix.BLL
{
    static class SqlHelper
    {
        // Runs sql with values bound to @p0, @p1, ... and returns the rows it reads.
        public static DataRowCollection Query(string sql, params object[] values)
        {
            // A new connection is built from the Db connection string on each call and disposed
            // when the method returns.
            using (SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Db"].ConnectionString))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                // The value at index i binds to @pi, so the SQL must name placeholders in argument
                // order, e.g. (url, content, id) fill @p0, @p1, @p2.
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                DataTable table = new DataTable();
                // Loading into a DataTable copies the rows out, so they stay readable after the
                // connection closes; INSERT and UPDATE statements run here and give back an empty
                // table.
                table.Load(cmd.ExecuteReader());
                return table.Rows;
            }
        }
    }
    public class B_User
    {
        public M_UserInfo GetUserIDByUserName(string name)
        {
            return Get("UserName=@p0", name);
        }
        public M_UserInfo GetUserByUserID(int id)
        {
            return Get("UserID=@p0", id);
        }
        M_UserInfo Get(string where, object value)
        {
            M_UserInfo info = new M_UserInfo();
            // Each matching row overwrites the same object, so with several matches the last one
            // wins; with none, the defaults stay (UserID 0, null strings).
            foreach (DataRow row in SqlHelper.Query("SELECT UserID, UserName, LogKey FROM Users WHERE " + where, value))
            {
                info.UserID = Convert.ToInt32(row["UserID"]);
                info.UserName = row["UserName"].ToString();
                // The as cast turns a NULL LogKey into null instead of throwing.
                info.LogKey = row["LogKey"] as string;
            }
            return info;
        }
    }
    public class B_WapNoverNVedio
    {
        public M_WapNoverNVedio GetSelectByid(int id)
        {
            List<M_WapNoverNVedio> list = Select("Id=@p0", id);
            // Returns the lowest-Id match, since Select orders by Id, or an empty model when
            // nothing matches.
            return list.Count > 0 ? list[0] : new M_WapNoverNVedio();
        }
        public List<M_WapNoverNVedio> GetSelectType(string type)
        {
            return Select("Type=@p0", type);
        }
        public void GetUpdate(M_WapNoverNVedio model)
        {
            SqlHelper.Query("UPDATE WapNoverNVedio SET Url=@p0, Content=@p1 WHERE Id=@p2", model.Url, model.Content, model.Id);
        }
        List<M_WapNoverNVedio> Select(string where, object value)
        {
            List<M_WapNoverNVedio> list = new List<M_WapNoverNVedio>();
            foreach (DataRow row in SqlHelper.Query("SELECT Id, Url, Content FROM WapNoverNVedio WHERE " + where + " ORDER BY Id", value))
            {
                M_WapNoverNVedio model = new M_WapNoverNVedio();
                model.Id = Convert.ToInt32(row["Id"]);
                model.Url = row["Url"].ToString();
                model.Content = row["Content"].ToString();
                list.Add(model);
            }
            return list;
        }
    }
    public class B_School_Daren
    {
        public void GetInsert(M_School_Daren model)
        {
            SqlHelper.Query("INSERT INTO School_Daren (UserId, Pid, Content, Addtime) VALUES (@p0, @p1, @p2, @p3)", model.UserId, model.Pid, model.Content, model.Addtime);
        }
        public List<M_School_Daren> GetSelectByPid(int pid)
        {
            List<M_School_Daren> list = new List<M_School_Daren>();
            foreach (DataRow row in SqlHelper.Query("SELECT * FROM School_Daren WHERE Pid=@p0 ORDER BY Id", pid))
            {
                // Pid is taken from the argument rather than the row; the WHERE clause makes them
                // equal.
                list.Add(new M_School_Daren(Convert.ToInt32(row["Id"]), Convert.ToInt32(row["UserId"]), pid, row["Content"].ToString(), Convert.ToDateTime(row["Addtime"])));
            }
            return list;
        }
    }
}
