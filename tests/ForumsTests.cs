/*
 * Runs the forum pages of the started site through Browser sessions and checks the rendered HTML,
 * the URL each request ends on, and the rows left in the database. Test rows go in by raw SQL
 * through the helpers at the top, which ForumsBusinessTests also uses, so each page is seen with
 * rows it did not write itself. Every test tags its subjects and names with a fresh Db.Unique
 * value to find its own rows among earlier runs'. Some tests set Url and Html by hand to choose
 * the referrer or the page a postback comes from.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TorleTia.WebModules.Accounts.Business;
using Xunit;

namespace TorleTia.Tests
{
	/// <summary>
	/// The forum pages at /Forums/, as a user runs them from the started site.
	/// </summary>
	[Collection("Forums")]
	public class ForumsTests
	{
		/// <summary>
		/// A new signed-in user with a member profile (the given name); returns its member id.
		/// </summary>
		internal static int NewMember(string userName, string memberName, bool showEmail = true)
		{
			// Two statements in one command: the INSERT gives no result set, so the scalar is the
			// SELECT, and LAST_INSERT_ID on the same connection is the new MemberID. The fixed
			// phone and "sig of" signature are what the topic page test looks for.
			return Db.Number("INSERT INTO Forums_Members (UserID, MemberName, ShowEmail, Phone, Signature) "
				+ "SELECT UserID, @p1, @p2, '123', CONCAT('sig of ', @p1) FROM Users WHERE UserName = @p0; SELECT LAST_INSERT_ID()", userName, memberName, showEmail);
		}

		internal static int NewTopic(int forumID, string subject, int memberID, string message = "some text")
		{
			return Db.Number("INSERT INTO Forums_Topics (ForumID, Subject, Message, MemberID) VALUES (@p0, @p1, @p2, @p3); SELECT LAST_INSERT_ID()", forumID, subject, message, memberID);
		}

		internal static int NewReply(int topicID, string message, int memberID)
		{
			// ForumID and the Re: subject are copied from the topic row, so only the topic id has
			// to be given.
			return Db.Number("INSERT INTO Forums_Replies (TopicID, ForumID, Subject, Message, MemberID) SELECT TopicID, ForumID, CONCAT('Re:', Subject), @p1, @p2 FROM Forums_Topics WHERE TopicID = @p0; SELECT LAST_INSERT_ID()", topicID, message, memberID);
		}

		private static string Label(string html, string id)
		{
			// Text of the element with the given id up to its first tag; an empty string when no
			// such element is on the page.
			return Regex.Match(html, "id=\"" + id + "\">([^<]*)<").Groups[1].Value;
		}

		[Fact]
		public void ForumListsTopicsByPagesAndModeratorsDelete()
		{
			string tag = Db.Unique("t");
			int member = NewMember(Db.NewUser(), "m" + tag);
			// 21 topics fill a page of 20 and start a second; the 21st subject carries a smiley
			// code and the 20th two URL tags, checked below as rendered.
			for (int i = 1; i <= 21; i++) NewTopic(1, tag + " no" + i + (i == 21 ? " [(|]" : "") + (i == 20 ? " [URL]http://a.example/[/URL] [URL]http://b.example/[/URL]" : ""), member);

			Browser visitor = new Browser();
			string html = visitor.Get("/Forums/Forum.aspx");
			Assert.Contains(tag + " no21 <img src=\"/Images/Smilies/admire.gif\"", html);
			// Each [URL] tag of a line is a link of its own.
			Assert.Contains(tag + " no20 <a href=\"http://a.example/\" target=\"_blank\">http://a.example/</a> <a href=\"http://b.example/\"", html);
			Assert.Contains("@example.com\">m" + tag + "</a>", html);
			Assert.Contains("/Images/opentopic.gif", html);
			Assert.StartsWith("GIF", new Browser().Get("/Images/opentopic.gif"));
			// Newest topics come first, so no1 is the one pushed onto page 2.
			Assert.DoesNotContain(tag + " no1</a>", html);
			Assert.Contains("PostMessage.aspx?Action=NewTopic&amp;ForumID=", html);
			Assert.DoesNotContain(">删除<", html);
			Assert.Equal("1", Label(html, "PageNumber"));
			int pages = int.Parse(Label(html, "TotalPages"));
			Assert.True(pages >= 2);
			Assert.Equal(20, Regex.Matches(html, "href=\"Topic.aspx\\?TopicID=").Count);

			// Pager links are postbacks, so Click posts the page back with its form state;
			// PageNumber and PageNumber1 are the pager's two page labels.
			visitor.Click("下一页");
			Assert.Equal("2", Label(visitor.Html, "PageNumber"));
			Assert.Equal("2", Label(visitor.Html, "PageNumber1"));
			Assert.Contains(tag + " no1</a>", visitor.Html);
			visitor.Click("尾页");
			Assert.Equal(pages.ToString(), Label(visitor.Html, "PageNumber1"));
			visitor.Click("首页");
			Assert.Equal("1", Label(visitor.Html, "PageNumber"));

			// The search posts back and ends on SearchResult.aspx with forum 1 and the key in the
			// query string.
			visitor.Post(new Dictionary<string, string> { { "SearchKey", tag + " no7" }, { "btnSearch", "搜索" } });
			Assert.Contains("/Forums/SearchResult.aspx?ForumID=1&SearchKey=", visitor.Url);
			Assert.Contains(tag + " no7</a>", visitor.Html);

			Browser moderator = Browser.SignedIn(SiteRoles.ForumManager);
			moderator.Get("/Forums/Forum.aspx");
			Assert.Contains("Action=EditTopic&amp;TopicID=", moderator.Html);
			// A visitor who posts the moderator's delete back is sent to the login page.
			visitor.Url = moderator.Url;
			// Taking over the moderator's HTML makes the postback carry that page's state and
			// delete target.
			visitor.Html = moderator.Html;
			visitor.Click("删除");
			Assert.Contains("/Users/Login.aspx?ShowError=2", visitor.Url);
			Assert.Equal(21, Db.Number("SELECT COUNT(*) FROM Forums_Topics WHERE Subject LIKE CONCAT(@p0, '%')", tag));

			// Click takes the first delete link, the newest topic no21, leaving 20.
			moderator.Click("删除");
			Assert.Equal(20, Db.Number("SELECT COUNT(*) FROM Forums_Topics WHERE Subject LIKE CONCAT(@p0, '%')", tag));
			Assert.DoesNotContain(tag + " no21 ", moderator.Html);
		}

		[Fact]
		public void AForumListsAndTakesTheTopicsOfItsOwn()
		{
			string tag = Db.Unique("t");
			WebModules.Forums.Business.Category category = new WebModules.Forums.Business.Category();
			category.Create("c" + tag, 9);
			// A forum of a fresh category, so its listing can hold only this test's topic while
			// forum 1 holds the other.
			int forum = category.AddForum("f" + tag, "", 1).ID;
			string name = Db.NewUser();
			int member = NewMember(name, "m" + tag);
			NewTopic(forum, tag + " of its own", member);
			NewTopic(1, tag + " of forum 1", member);

			Browser user = new Browser();
			user.SignIn(name, "secret");
			string html = user.Get("/Forums/Forum.aspx?ForumID=" + forum);
			Assert.Contains(tag + " of its own</a>", html);
			Assert.DoesNotContain(tag + " of forum 1", html);

			// A new topic goes into this forum.
			user.Get("/Forums/PostMessage.aspx?Action=NewTopic&ForumID=" + forum);
			// SubmitMessage is sent as the event target, as its link posts it.
			user.Post(new Dictionary<string, string> { { "Subject", "new " + tag }, { "Message", "body" } }, "SubmitMessage");
			Assert.Equal(forum, Db.Number("SELECT ForumID FROM Forums_Topics WHERE Subject = @p0", "new " + tag));
			// Deleting the category removes the forum and its topics with it.
			category.Delete();
		}

		[Fact]
		public void SearchResultFindsSubjectsAndMessagesByPages()
		{
			string tag = Db.Unique("t");
			int member = NewMember(Db.NewUser(), "m" + tag);
			for (int i = 1; i <= 21; i++) NewTopic(1, tag + " no" + i, member);
			// This topic matches only through its message, which contains the tag: 21 + 1 = 22
			// results make 2 pages, 2 on the second.
			NewTopic(1, "other subject", member, "message holding x" + tag);

			Browser browser = new Browser();
			string html = browser.Get("/Forums/SearchResult.aspx?ForumID=1&SearchKey=" + tag);
			Assert.Equal(20, Regex.Matches(html, "href=\"Topic.aspx\\?TopicID=").Count);
			Assert.Equal("1", Label(html, "PageNumber"));
			Assert.Equal("2", Label(html, "TotalPages"));
			browser.Click("下一页");
			Assert.Equal("2", Label(browser.Html, "PageNumber"));
			Assert.Equal(2, Regex.Matches(browser.Html, "href=\"Topic.aspx\\?TopicID=").Count);
			Assert.Contains(tag + " no1</a>", browser.Html);

			// The search button (btForumSearch) searches again with the picked forum.
			browser.Post(new Dictionary<string, string> { { "SearchKey", "x" + tag }, { "btForumSearch.x", "1" }, { "btForumSearch.y", "1" } });
			// Only the topic whose message holds x plus the tag matches, so the new search has one
			// page.
			Assert.EndsWith("/Forums/SearchResult.aspx?ForumID=1&SearchKey=x" + tag, browser.Url);
			Assert.Contains(">other subject<", browser.Html);
			Assert.Equal("1", Label(browser.Html, "TotalPages"));
		}

		[Fact]
		public void TopicShowsItsRepliesCountsClicksAndModeratorsDelete()
		{
			string tag = Db.Unique("t");
			// The & in the member name and the link and <b> in the message check how the page
			// encodes names and text and turns URLs into links.
			int member = NewMember(Db.NewUser(), "m&" + tag);
			int topic = NewTopic(1, "subject " + tag, member, "see http://example.com/" + tag + " <b>");
			NewReply(topic, "first reply " + tag, member);
			NewReply(topic, "second reply " + tag, member);
			string url = "/Forums/Topic.aspx?TopicID=" + topic;

			Browser visitor = new Browser();
			// A topic that does not exist fails, and the error lands on the site's error page.
			visitor.Get("/Forums/Topic.aspx?TopicID=0");
			Assert.EndsWith("/err.htm", visitor.Url);
			string html = visitor.Get(url);
			Assert.Contains("<title>subject " + tag + "</title>", html);
			// The author's name is shown as text, in the topic and in each reply.
			Assert.Contains("作者：m&amp;" + tag, html);
			Assert.Contains("@example.com\">m&amp;" + tag + "</a>", html);
			Assert.Contains("签名：sig of m&" + tag, html);
			// The post time shows as year/month/day.
			Assert.Matches("发表时间：\\d{4}/\\d{2}/\\d{2} ", html);
			// A bare URL becomes a link of class forum opening in a new window, while the <b> is
			// shown encoded.
			Assert.Contains("<a class=forum href=\"http://example.com/" + tag + "\" target=\"_blank\">", html);
			Assert.Contains("&lt;b&gt;", html);
			Assert.Contains("first reply " + tag, html);
			Assert.Contains("PostMessage.aspx?Action=NewReply&amp;TopicID=" + topic, html);
			Assert.DoesNotContain("删除", html);
			visitor.Get(url);
			// Two views from the same browser count once; the moderator's view then makes 2.
			Assert.Equal(1, Db.Number("SELECT Click FROM Forums_Topics WHERE TopicID = @p0", topic));

			Browser moderator = Browser.SignedIn(SiteRoles.ForumManager);
			moderator.Get(url);
			Assert.Equal(2, Db.Number("SELECT Click FROM Forums_Topics WHERE TopicID = @p0", topic));
			Assert.Contains("PostMessage.aspx?Action=EditTopic&amp;TopicID=" + topic, moderator.Html);
			Assert.Contains("PostMessage.aspx?Action=EditReply&amp;ReplyID=", moderator.Html);
			// Click takes the first matching link, so the first reply goes and the second stays.
			moderator.Click("删除回复");
			Assert.Equal(1, Db.Number("SELECT COUNT(*) FROM Forums_Replies WHERE TopicID = @p0", topic));
			Assert.DoesNotContain("first reply " + tag, moderator.Html);
			Assert.Contains("second reply " + tag, moderator.Html);
			moderator.Click("删除话题");
			// Deleting the topic returns to its forum.
			Assert.EndsWith("/Forums/Forum.aspx?ForumID=1", moderator.Url);
			Assert.Equal(0, Db.Number("SELECT COUNT(*) FROM Forums_Topics WHERE TopicID = @p0", topic));
		}

		[Fact]
		public void PostMessageAddsAndEditsTopicsAndReplies()
		{
			string tag = Db.Unique("t");
			Browser newcomer = Browser.SignedIn();
			newcomer.Get("/Forums/Forum.aspx");
			newcomer.Get("/Forums/PostMessage.aspx?Action=NewTopic&ForumID=1");
			// A signed-in user without a member profile is sent to MyProfile before posting.
			Assert.EndsWith("/Forums/MyProfile.aspx", newcomer.Url);
			Assert.Contains("id=\"ProfileTitle\">会员资料<", newcomer.Html);

			string name = Db.NewUser();
			NewMember(name, "m" + tag);
			Browser user = new Browser();
			user.SignIn(name, "secret");
			// Opening the forum first makes it the post page's referrer, which the submit returns
			// to.
			user.Get("/Forums/Forum.aspx");
			user.Get("/Forums/PostMessage.aspx?Action=NewTopic&ForumID=1");
			Assert.Contains("登录: " + name, user.Html);
			user.Post(new Dictionary<string, string> { { "Subject", "new " + tag }, { "Message", "body " + tag } }, "SubmitMessage");
			Assert.EndsWith("/Forums/Forum.aspx", user.Url);
			int topic = Db.Number("SELECT TopicID FROM Forums_Topics WHERE Subject = @p0", "new " + tag);
			Assert.Equal("body " + tag, Db.Scalar("SELECT Message FROM Forums_Topics WHERE TopicID = @p0", topic));

			user.Get("/Forums/Topic.aspx?TopicID=" + topic);
			user.Get("/Forums/PostMessage.aspx?Action=NewReply&TopicID=" + topic);
			Assert.Contains("value=\"Re:new " + tag + "\"", user.Html);
			// Cancel returns to the topic page the post page was opened from.
			user.Post(new Dictionary<string, string> { { "Message", "reply " + tag } }, "CancelMessage");
			Assert.EndsWith("/Forums/Topic.aspx?TopicID=" + topic, user.Url);
			user.Get("/Forums/PostMessage.aspx?Action=NewReply&TopicID=" + topic);
			user.Post(new Dictionary<string, string> { { "Message", "reply " + tag } }, "SubmitMessage");
			int reply = Db.Number("SELECT ReplyID FROM Forums_Replies WHERE TopicID = @p0 AND Message = @p1", topic, "reply " + tag);
			// Opened from a bookmark (no referrer), the page opens and its cancel goes to the forum.
			user.Url = null;
			Assert.Contains("value=\"Re:new " + tag + "\"", user.Get("/Forums/PostMessage.aspx?Action=NewReply&TopicID=" + topic));
			user.Post(null, "CancelMessage");
			Assert.EndsWith("/Forums/Forum.aspx?ForumID=1", user.Url);

			user.Get("/Forums/PostMessage.aspx?Action=EditTopic&TopicID=" + topic);
			// Editing a topic needs the forum manager permission; others go to the login page with
			// ShowError=2.
			Assert.Contains("/Users/Login.aspx?ShowError=2", user.Url);

			string moderatorName = Db.NewUser(SiteRoles.ForumManager);
			NewMember(moderatorName, "mod" + tag);
			Browser moderator = new Browser();
			moderator.SignIn(moderatorName, "secret");
			moderator.Get("/Forums/Topic.aspx?TopicID=" + topic);
			moderator.Get("/Forums/PostMessage.aspx?Action=EditTopic&TopicID=" + topic);
			Assert.Contains("value=\"new " + tag + "\"", moderator.Html);
			moderator.Post(new Dictionary<string, string> { { "Subject", "edited " + tag } }, "SubmitMessage");
			Assert.Equal("edited " + tag, Db.Scalar("SELECT Subject FROM Forums_Topics WHERE TopicID = @p0", topic));
			// The edit page shows the reply's message in its textarea, and the post replaces it.
			moderator.Get("/Forums/PostMessage.aspx?Action=EditReply&ReplyID=" + reply + "&TopicID=" + topic);
			Assert.Contains("reply " + tag + "</textarea>", moderator.Html);
			moderator.Post(new Dictionary<string, string> { { "Message", "edited reply " + tag } }, "SubmitMessage");
			Assert.Equal("edited reply " + tag, Db.Scalar("SELECT Message FROM Forums_Replies WHERE ReplyID = @p0", reply));
		}

		[Fact]
		public void MyProfileCreatesAndUpdatesTheMemberProfile()
		{
			Browser visitor = new Browser();
			visitor.Get("/Forums/Forum.aspx");
			visitor.Get("/Forums/MyProfile.aspx");
			// An anonymous visitor is sent to the login page.
			Assert.Contains("/Users/Login.aspx", visitor.Url);

			string tag = Db.Unique("t");
			// Another member holds m plus the tag, so the first submit below hits the duplicate
			// name message.
			NewMember(Db.NewUser(), "m" + tag);
			string name = Db.NewUser();
			Browser user = new Browser();
			user.SignIn(name, "secret");
			user.Get("/Forums/Forum.aspx");
			user.Get("/Forums/MyProfile.aspx");
			// The empty profile form starts with the user's name.
			Assert.Contains("value=\"" + name + "\"", user.Html);
			Dictionary<string, string> form = new Dictionary<string, string> {
				{ "MemberName", "m" + tag }, { "tbPhone", "555" }, { "tbSignature", "hello " + tag }, { "ShowEmail", "on" }, { "Submit", "提交" } };
			Assert.Contains("该会员名已被使用", user.Post(form));
			form["MemberName"] = "n" + tag;
			user.Post(form);
			Assert.EndsWith("/Forums/Forum.aspx", user.Url);
			Assert.Equal("555", Db.Scalar("SELECT Phone FROM Forums_Members WHERE MemberName = @p0", "n" + tag));

			// No referrer this time; the submit still ends on Forum.aspx.
			user.Url = null;
			user.Get("/Forums/MyProfile.aspx");
			Assert.Contains("修改会员资料", user.Html);
			Assert.Contains("hello " + tag + "</textarea>", user.Html);
			Assert.Contains("value=\"555\"", user.Html);
			form["tbSignature"] = "changed " + tag;
			form["tbPhone"] = "666";
			// A null value drops the checkbox from the post, as unchecking does, so ShowEmail is
			// stored as 0.
			form["ShowEmail"] = null;
			user.Post(form);
			Assert.EndsWith("/Forums/Forum.aspx", user.Url);
			Assert.Equal("changed " + tag, Db.Scalar("SELECT Signature FROM Forums_Members WHERE MemberName = @p0", "n" + tag));
			Assert.Equal(0, Db.Number("SELECT ShowEmail FROM Forums_Members WHERE MemberName = @p0", "n" + tag));
			Assert.Equal("666", Db.Scalar("SELECT Phone FROM Forums_Members WHERE MemberName = @p0", "n" + tag));
		}

		[Fact]
		public void HeaderLinksTheProfileTheForumAndTheTopic()
		{
			// Without a member profile, for a visitor or a signed-in user alike, the header offers
			// to fill one in.
			Assert.Contains("id=\"Header_LinkToProfileText\">填写资料<", new Browser().Get("/Forums/Forum.aspx"));
			string name = Db.NewUser();
			Browser user = new Browser();
			user.SignIn(name, "secret");
			Assert.Contains("id=\"Header_LinkToProfileText\">填写资料<", user.Get("/Forums/Forum.aspx"));
			int member = NewMember(name, "m" + Db.Unique("t"));
			string html = user.Get("/Forums/Forum.aspx");
			// Once a profile exists the header links to MyProfile with the member-data text, and
			// to forum 1.
			Assert.Contains("<a href=\"MyProfile.aspx\"><span id=\"Header_LinkToProfileText\">会员资料<", html);
			Assert.Contains("id=\"Header_LinkToForum\" href=\"Forum.aspx?ForumID=1\">客户留言<", html);

			int topic = NewTopic(1, "header " + Db.Unique("t"), member);
			// On a topic page the header also links back to that topic.
			Assert.Contains("id=\"Header_LinkToTopic\" href=\"Topic.aspx?TopicID=" + topic + "\">留言内容<", user.Get("/Forums/Topic.aspx?TopicID=" + topic));
		}
	}
}
