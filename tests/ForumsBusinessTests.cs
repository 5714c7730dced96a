/*
 * Drives the forum business classes directly against the test database and checks what each call
 * returns, loads, lists, pages and deletes. Topics, replies and most members come from the
 * raw-insert helpers in ForumsTests, so only the calls under test go through the business layer. A
 * delete reports success with true, and an object whose row is gone loads with ID -1. The shared
 * "Forums" collection keeps these tests from running in parallel with ForumsTests, which the
 * whole-table counts and newest-first checks depend on.
 */
using System;
using System.Data;
using System.Linq;
using TorleTia.WebModules.Forums.Business;
using Xunit;

namespace TorleTia.Tests
{
	/// <summary>
	/// The forum business calls that no page makes, on real rows of the test database.
	/// </summary>
	[Collection("Forums")]
	public class ForumsBusinessTests
	{
		/// <summary>
		/// Resolves a user name to its Users row id, the key Member.Create and LoadFromUser take.
		/// </summary>
		private static int UserID(string userName)
		{
			return Db.Number("SELECT UserID FROM Users WHERE UserName = @p0", userName);
		}

		/// <summary>
		/// Flattens the first table of a returned DataSet so xUnit's collection asserts and LINQ
		/// can work on it.
		/// </summary>
		private static DataRow[] Rows(DataSet ds)
		{
			return ds.Tables[0].Rows.Cast<DataRow>().ToArray();
		}

		[Fact]
		public void CategoriesAndForumsAreCreatedChangedListedAndDeleted()
		{
			string tag = Db.Unique("b");
			Category category = new Category();
			// Create returns the new id, and the id constructor reloads the row, so the name is
			// read back from the database.
			int id = category.Create("c" + tag, 5);
			Assert.Equal("c" + tag, new Category(id).Name);
			Assert.Contains(Rows(Category.GetCategories()), r => (int)r["CategoryID"] == id && (string)r["Name"] == "c" + tag);
			category.Name = "d" + tag;
			Assert.True(category.Update());
			Assert.Equal("d" + tag, new Category(id).Name);

			Forum first = category.AddForum("f" + tag, "first", 2);
			Assert.Equal(id, first.CategoryID);
			Forum second = new Forum();
			int secondID = second.Create(id, "g" + tag, "second", 1);
			// The forum created later with 1 as its last argument is listed before the one created
			// with 2, so the listing follows that value, not insertion order.
			Assert.Equal(new[] { secondID, first.ID }, Rows(category.GetForums()).Select(r => (int)r["ForumID"]));
			first.Description = "changed";
			Assert.True(first.Update());
			Assert.Equal("changed", new Forum(first.ID).Description);

			int member = ForumsTests.NewMember(Db.NewUser(), "m" + tag);
			ForumsTests.NewReply(ForumsTests.NewTopic(secondID, "x" + tag, member), "r", member);
			// One topic plus one reply gives 2, so the forum's post count includes replies.
			Assert.Equal(2, new Forum(secondID).Posts);
			// A limit of 1 gives one row even though other forums exist.
			Assert.Single(Rows(first.GetForumBiz(1)));
			// With a limit of 3 the rows must already come back with Posts in descending order.
			int[] posts = Rows(first.GetForumBiz(3)).Select(r => (int)r["Posts"]).ToArray();
			Assert.Equal(posts.OrderByDescending(p => p), posts);

			Assert.True(second.Delete());
			// A successful delete resets ID to -1, the value a load of a missing row gives, and a
			// second delete then reports false.
			Assert.Equal(-1, second.ID);
			Assert.Equal(-1, new Forum(secondID).ID);
			Assert.False(second.Delete());
			// Deleting the category also removes its remaining forum; afterwards an update of it,
			// or a delete of a never-saved category, fails.
			Assert.True(category.Delete());
			Assert.Equal(-1, new Category(id).ID);
			Assert.Equal(-1, new Forum(first.ID).ID);
			Assert.False(category.Update());
			Assert.False(new Category().Delete());
		}

		[Fact]
		public void TopicListsArePagedTwentyAndCounted()
		{
			string tag = Db.Unique("b");
			Category category = new Category();
			category.Create("c" + tag, 9);
			Forum forum = category.AddForum("f" + tag, "", 1);
			int member = ForumsTests.NewMember(Db.NewUser(), "m" + tag);
			int[] ids = new int[21];
			// 21 topics are one more than a page of 20; the first then gets 21 replies so reply
			// paging can be checked too.
			for (int i = 0; i < 21; i++) ids[i] = ForumsTests.NewTopic(forum.ID, tag + " no" + i, member, "msg " + tag);
			for (int i = 0; i < 21; i++) ForumsTests.NewReply(ids[0], "reply " + i, member);

			int total;
			DataRow[] page = Rows(forum.GetTopics(forum.ID, 1, out total));
			Assert.Equal(21, total);
			Assert.Equal(20, page.Length);
			// Newest topic first, so page 2 holds only the oldest, ids[0].
			Assert.Equal(ids[20], page[0]["TopicID"]);
			page = Rows(forum.GetTopics(forum.ID, 2, out total));
			Assert.Equal(ids[0], Assert.Single(page)["TopicID"]);
			Assert.Equal(21, page[0]["TopicReplies"]);
			Assert.Equal(21, forum.GetTopics().Tables[0].Rows.Count);
			Assert.Single(Rows(forum.GetTopicsByField(category.ID, 2, out total)));
			Assert.Equal(21, total);
			// A category id of 0 counts topics of every forum, which equals the whole-table count
			// only while nothing else inserts topics meanwhile.
			forum.GetTopicsByField(0, 1, out total);
			Assert.Equal(Db.Number("SELECT COUNT(*) FROM Forums_Topics"), total);
			// All 21 topics share the searched message text, so page 2 again holds one row.
			Assert.Single(Rows(forum.SearchTopics(forum.ID, "msg " + tag, 2, out total)));
			Assert.Equal(21, total);
			Assert.Empty(Rows(forum.SearchTopics(forum.ID, "none" + tag, 1, out total)));
			Assert.Equal(0, total);

			Topic best = new Topic(ids[3]);
			// Update(true, false) puts this topic on the best list, where it is the new forum's
			// only entry.
			Assert.True(best.Update(true, false));
			Assert.Equal(ids[3], Assert.Single(Rows(forum.GetBestTopicsByPage(forum.ID, 1, out total)))["TopicID"]);
			Assert.Equal(1, total);
			Assert.Single(Rows(forum.GetBestTopics(forum.ID, 2)));

			Topic replied = new Topic(ids[0]);
			Assert.Equal(21, replied.Replies);
			Assert.Equal(20, replied.GetRepliesByPage(1).Tables[0].Rows.Count);
			// Replies page 20 at a time, oldest first, so the 21st, "reply 20", is alone on page
			// 2.
			Assert.Equal("reply 20", Assert.Single(Rows(replied.GetRepliesByPage(2)))["Message"]);

			DataRow status = Assert.Single(Rows(forum.GetTopicStatus(forum.ID, out total)));
			Assert.Equal(21, total);
			Assert.Equal(21, status["Topics"]);

			// The three newest topics anywhere are this test's last three, newest first.
			Assert.Equal(ids.Reverse().Take(3).Cast<object>(), Rows(forum.GetToplineTopics(3)).Select(r => r["TopicID"]));
			Assert.Single(Rows(forum.GetToplineAuthors(1)));
			// Asking for as many authors as there are members makes sure this member appears, with
			// all 21 topics.
			Assert.Equal(21, Convert.ToInt32(Rows(forum.GetToplineAuthors(Db.Number("SELECT COUNT(*) FROM Forums_Members"))).Single(r => (int)r["MemberID"] == member)["Topics"]));
			Assert.True(category.Delete());
			Assert.Equal(-1, new Topic(ids[0]).ID);
		}

		[Fact]
		public void MembersRepliesAndNotFoundIds()
		{
			string tag = Db.Unique("b");
			string name = Db.NewUser();
			string otherName = Db.NewUser();
			Member member = new Member();
			// The email comes from the user account, which Db.NewUser sets to the name at
			// example.com.
			int id = member.Create(UserID(name), "m" + tag, true, "555", "sig");
			Assert.Equal(name + "@example.com", member.Email);
			// A taken member name, or a user who has a profile already, gets -1.
			Assert.Equal(-1, new Member().Create(UserID(otherName), "m" + tag, false, "", ""));
			Assert.Equal(-1, new Member().Create(UserID(name), "x" + tag, false, "", ""));
			// LoadFromUser returns the member id of a user's profile, or -1 when the user has
			// none.
			Assert.Equal(id, new Member().LoadFromUser(UserID(name)));
			Assert.Equal(-1, new Member().LoadFromUser(UserID(otherName)));
			Member other = new Member();
			other.Create(UserID(otherName), "o" + tag, false, "", "");
			other.MemberName = "m" + tag;
			// Renaming to a name another member holds fails; a free name succeeds.
			Assert.False(other.Update());
			other.MemberName = "p" + tag;
			Assert.True(other.Update());
			Assert.Contains(Rows(Member.GetMembers()), r => (int)r["MemberID"] == id && (string)r["MemberName"] == "m" + tag);

			int topic = ForumsTests.NewTopic(1, "by " + tag, id);
			int replyID = ForumsTests.NewReply(topic, "reply " + tag, id);
			Reply reply = new Reply(replyID);
			Assert.Equal(topic, reply.TopicID);
			reply.Message = "changed " + tag;
			Assert.True(reply.Update());
			Assert.Equal("changed " + tag, new Reply(replyID).Message);

			// A deleted member's topics stay, with an empty author.
			Assert.True(member.Delete());
			Assert.Equal(-1, new Member(id).ID);
			Assert.False(member.Delete());
			Assert.Equal("", new TorleTia.WebModules.Forums.Data.Topics().GetDetailsRow(topic)["MemberName"]);
			Assert.Equal("by " + tag, new Topic(topic).Subject);

			Assert.True(reply.Delete());
			Assert.Equal(-1, new Reply(replyID).ID);
			// A negative id loads nothing and cannot be deleted.
			Assert.Equal(-1, new Topic(-5).ID);
			Assert.False(new Topic(-5).Delete());
		}

		[Fact]
		public void PostsAcrossForums()
		{
			string tag = Db.Unique("b");
			string name = Db.NewUser();
			int member = ForumsTests.NewMember(name, "m" + tag);
			int topic = ForumsTests.NewTopic(1, "post " + tag, member);
			int firstReply = ForumsTests.NewReply(topic, "one", member);
			int lastReply = ForumsTests.NewReply(topic, "two", member);
			// A click count above any real one puts this topic first where posts rank by clicks;
			// adding TopicID keeps it ahead of topics raised the same way by earlier runs, whose
			// ids are smaller.
			Db.Scalar("UPDATE Forums_Topics SET Click = 1000000 + TopicID WHERE TopicID = @p0", topic);
			Posts posts = new Posts();

			Assert.Equal("post " + tag, Assert.Single(Rows(posts.GetPostsByID(topic)))["Subject"]);
			Assert.Empty(Rows(posts.GetPostsByID(-1)));
			// Replies come back in posting order.
			Assert.Equal(new object[] { firstReply, lastReply }, Rows(posts.GetRepliesByID(topic)).Select(r => r["ReplyID"]));
			DataRow[] topline = Rows(posts.GetToplinePosts(3));
			Assert.Equal(3, topline.Length);
			// The latest post across forums leads, here this test's last reply.
			Assert.Equal(lastReply, topline[0]["ReplyID"]);
			Assert.Equal(topic, Rows(posts.GetForumTec(1))[0]["TopicID"]);

			int total;
			// The total counts every topic of category 1's forums, not just the rows on the page.
			Assert.Equal(2, Rows(posts.GetForumPostsByField(1, 2, 1, out total)).Length);
			Assert.Equal(Db.Number("SELECT COUNT(*) FROM Forums_Topics t JOIN Forums_Forums f ON f.ForumID = t.ForumID WHERE f.CategoryID = 1"), total);
			Assert.Contains(Rows(posts.GetPostsStatus(1, out total)), r => (int)r["ForumID"] == 1);
			// The status total adds those forums' replies to their topics.
			Assert.Equal(Db.Number("SELECT (SELECT COUNT(*) FROM Forums_Topics t JOIN Forums_Forums f ON f.ForumID = t.ForumID WHERE f.CategoryID = 1)"
				+ " + (SELECT COUNT(*) FROM Forums_Replies r JOIN Forums_Topics t ON t.TopicID = r.TopicID JOIN Forums_Forums f ON f.ForumID = t.ForumID WHERE f.CategoryID = 1)"), total);

			Assert.Equal(member, Assert.Single(Rows(posts.GetUserByUserName(name)))["MemberID"]);
			// A user without a member profile still yields one row, with MemberID -1; an unknown
			// name yields none.
			Assert.Equal(-1, Assert.Single(Rows(posts.GetUserByUserName(Db.NewUser())))["MemberID"]);
			Assert.Empty(Rows(posts.GetUserByUserName("nobody" + tag)));
		}
	}
}
