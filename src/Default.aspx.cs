/*
 * Renders a WML page that lists entries of one type with their vote counts and comments, and lets
 * a visitor vote or leave a comment. The log query value is carried in every link and form post,
 * and a user id is taken from it when its key part matches the stored LogKey. The menu parameter
 * picks the branch. Vote raises a stored count and then still shows the listing, addcon shows a
 * comment form, add saves a comment, and any other value shows the listing. Every branch ends by
 * closing the tags opened at the start.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
using EvreTix.BLL;
public partial class Wap_DarenSchool_Default : System.Web.UI.Page
{
    B_WapNoverNVedio bnv = new B_WapNoverNVedio();
    B_User buser = new B_User();
    B_School_Daren bdaren = new B_School_Daren();
    /// <summary>
    /// Static, so it is shared by all requests in the process. It serializes the read, increment
    /// and write of a vote count, so two concurrent votes cannot both read the same old value.
    /// </summary>
    static object voteLock = new object();
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        Response.Write("<!DOCTYPE wml PUBLIC \"-//OPENWAVE.COM//DTD WML 1.3//EN\" \"http://www.openwave.com/dtd/wml13.dtd\">");
        Response.Write("<wml>");
        Response.Write("<card id=\"main\" title=\"示例CMS交友社区\">");
        Response.Write("<p align=\"left\">");
        string log = Request.QueryString["log"];
        // The same log value is encoded twice: once for use inside XML attribute values and once
        // for use inside URL query strings.
        string logAttr = HttpUtility.HtmlAttributeEncode(log);
        string logQuery = HttpUtility.UrlEncode(log);
        Response.Write("<anchor>" + SiteConfig.SiteInfo.SiteName + "<go href=\"/Wap/WapDefault.aspx\" method=\"post\">");
        Response.Write("<postfield name=\"log\" value=\"" + logAttr + "\"/>");
        Response.Write("</go></anchor>");
        Response.Write("| <anchor>论坛<go href=\"/Wap/WapForum/Default.aspx\" method=\"post\">");
        Response.Write("<postfield name=\"log\" value=\"" + logAttr + "\"/>");
        Response.Write("</go>");
        Response.Write("</anchor> | <anchor>商城<go href=\"/Wap/Shop/Default.aspx\" method=\"post\">");
        Response.Write("<postfield name=\"log\" value=\"" + logAttr + "\"/>");
        Response.Write("</go></anchor> --校园达人<br/>");
        string menu = Request.QueryString["menu"];
        // log is expected as name_key, e.g. "amy_k1" splits into "amy" and "k1". A null log gives
        // a null array, and userid then stays 0.
        string[] str = log?.Split('_');
        int userid = 0;
        if (str != null && str.Length > 1)
        {
            M_UserInfo info = buser.GetUserIDByUserName(str[0]);
            // userid is set only when the key part equals the user's stored LogKey, otherwise it
            // is 0.
            userid = info.LogKey == str[1] ? info.UserID : 0;
        }
        // The Vote branch is a separate if, so afterwards menu "Vote" matches neither addcon nor
        // add and falls through to the listing, which shows the new count.
        if (!string.IsNullOrEmpty(menu) && menu == "Vote")
        {
            string pid = Request.QueryString["pid"];
            lock (voteLock)
            {
                M_WapNoverNVedio mdaren = bnv.GetSelectByid(DataConverter.CLng(pid));
                // The vote count is stored as text in Content. It is parsed, incremented and
                // written back, e.g. "7" becomes "8".
                mdaren.Content = (DataConverter.CLng(mdaren.Content) + 1).ToString();
                bnv.GetUpdate(mdaren);
            }
        }
        if (!string.IsNullOrEmpty(menu) && menu == "addcon")
        {
            string pid = Request.QueryString["pid"];
            Response.Write("<br/>留言内容:<input type='text' name='cont' size='15' maxlength='300' /><br/>");
            // $(cont) is WML variable substitution, so the text typed into the input named cont is
            // put into the content parameter when the link is followed.
            Response.Write("<a href='?menu=add&amp;pid=" + HttpUtility.UrlEncode(pid) + "&amp;log=" + logQuery + "&amp;content=$(cont)'>提交留言</a> | <a href='?log=" + logQuery + "'>取消</a><br/>");
        }
        else if (!string.IsNullOrEmpty(menu) && menu == "add")
        {
            string content = Request.QueryString["content"];
            int pid = DataConverter.CLng(Request.QueryString["pid"]);
            // userid may be 0 here when log did not validate, and the comment is still inserted.
            M_School_Daren mschool = new M_School_Daren(0, userid, pid, content, DateTime.Now);
            bdaren.GetInsert(mschool);
            Response.Write("<br/>添加成功! <a href='Default.aspx?log=" + logQuery + "'>返回</a>");
        }
        else
        {
            string url_path = SiteConfig.SiteInfo.SiteUrl;
            // Drops one trailing slash so that joining with item.Url does not double it.
            if (url_path.Substring(url_path.Length - 1) == "/")
            {
                url_path = url_path.Substring(0, url_path.Length - 1);
            }
            // If a backslash appears anywhere in the value, the last character is removed.
            if (url_path.LastIndexOf('\\') > -1)
            {
                url_path = url_path.Substring(0, url_path.Length - 1);
            }
            List<M_WapNoverNVedio> list = bnv.GetSelectType("校园达人");
            int a = 0;
            if (list != null && list.Count > 0)
            {
                foreach (M_WapNoverNVedio item in list)
                {
                    // a counts rendered entries. With a <= 5, indices 0 to 5 pass, so at most six
                    // are shown, and the loop keeps running over the rest without output.
                    if (a <= 5)
                    {
                        List<M_School_Daren> mdaren = bdaren.GetSelectByPid(item.Id);
                        Response.Write("-------------------------------------------<br/>");
                        Response.Write("<br/>达人图片:<img src='" + HttpUtility.HtmlAttributeEncode(url_path + item.Url) + "' /><br/>");
                        Response.Write("投票结果:" + HttpUtility.HtmlEncode(item.Content) + "票");
                        if (mdaren!=null && mdaren.Count > 0)
                        {
                            Response.Write("<br/>留言信息 ");
                            for (int i=0;i<mdaren.Count;i++)
                            {
                                Response.Write((i + 1) + ":" + HttpUtility.HtmlEncode(mdaren[i].Content) + "<br/>");
                                M_UserInfo minfo=buser.GetUserByUserID(mdaren[i].UserId);
                                // Stays as the default label when the lookup returns null or a
                                // user id that is not positive.
                                string name="匿名";
                                if(minfo!=null && minfo.UserID>0)
                                {
                                    name=minfo.UserName;
                                }
                                Response.Write("留言者："+HttpUtility.HtmlEncode(name)+" 时间:"+mdaren[i].Addtime.ToShortDateString()+"<br/>");
                            }
                        }
                        Response.Write("<br/><a href='?log=" + logQuery + "&amp;menu=Vote&amp;pid=" + item.Id + "'> 点击投票</a> | ");
                        Response.Write("<a href=\"?log=" + logQuery + "&amp;menu=addcon&amp;pid=" + item.Id + "\">点击留言</a><br/>");
                        a++; 
                    }
                }
            }
        }
        // Closes the p, card and wml elements opened at the top, whichever branch ran.
        Response.Write("</p>");
        Response.Write("</card>");
        Response.Write("</wml>");
    }
}
