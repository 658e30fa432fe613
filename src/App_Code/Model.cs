/*
 * Plain data holders that the business layer fills from database rows, one class per table it
 * reads.
 */
using System;
namespace EvreTix.Model
{
    public class M_UserInfo
    {
        public int UserID;
        public string UserName;
        public string LogKey;
    }
    public class M_WapNoverNVedio
    {
        public int Id;
        public string Url;
        public string Content;
    }
    public class M_School_Daren
    {
        public int Id;
        public int UserId;
        public int Pid;
        public string Content;
        public DateTime Addtime;
        /// <summary>
        /// GetSelectByPid builds each record through this constructor; declaring it removes the
        /// parameterless one, so every field must be supplied.
        /// </summary>
        public M_School_Daren(int id, int userId, int pid, string content, DateTime addtime)
        {
            Id = id;
            UserId = userId;
            Pid = pid;
            Content = content;
            Addtime = addtime;
        }
    }
}
