-- Forums module: tables and stored procedures (MariaDB stands in for SQL Server).
-- Load with: mysql DBNAME < db/forums.sql   (it can be loaded again: it drops what it creates)
-- A member's Email is the EmailAddress of its row in Users (db/accounts.sql). The views below read
-- Users, which must exist when they are made: load accounts.sql first, as `cat db/*.sql` (start.sh)
-- does. After that either file can be loaded again (a view outlives its tables being made again).
-- Inside a procedure an unqualified name that matches a parameter means the parameter, so every
-- column below is written with its table's alias.
-- ExecuteNonQuery on a CALL returns the rows of every statement of the procedure added up (a
-- SELECT ... INTO and a trigger's statements count too), so each Update and Delete procedure is one
-- statement and the topic, post and reply counts are counted when read, by the fn_Forums_
-- functions (INT, where COUNT(*) would be BIGINT).

SET NAMES utf8mb4;

DROP VIEW IF EXISTS vw_Forums_Forums;
DROP VIEW IF EXISTS vw_Forums_Topics;
DROP VIEW IF EXISTS vw_Forums_Replies;

DROP PROCEDURE IF EXISTS up_Forums_GetCategories;
DROP PROCEDURE IF EXISTS up_Forums_GetCategoryDetails;
DROP PROCEDURE IF EXISTS up_Forums_InsertCategory;
DROP PROCEDURE IF EXISTS up_Forums_UpdateCategory;
DROP PROCEDURE IF EXISTS up_Forums_DeleteCategory;
DROP PROCEDURE IF EXISTS up_Forums_GetForums;
DROP PROCEDURE IF EXISTS up_Forums_GetForumDetails;
DROP PROCEDURE IF EXISTS up_Forums_InsertForum;
DROP PROCEDURE IF EXISTS up_Forums_UpdateForum;
DROP PROCEDURE IF EXISTS up_Forums_DeleteForum;
DROP PROCEDURE IF EXISTS up_Forums_GetForumBiz;
DROP PROCEDURE IF EXISTS up_Forums_GetTopics;
DROP PROCEDURE IF EXISTS up_Forums_GetTopicsByPage;
DROP PROCEDURE IF EXISTS up_Forums_GetTopicsByField;
DROP PROCEDURE IF EXISTS up_Forums_GetToplineTopics;
DROP PROCEDURE IF EXISTS up_Forums_GetToplineAuthors;
DROP PROCEDURE IF EXISTS up_Forums_SearchTopics;
DROP PROCEDURE IF EXISTS up_Forums_GetBestTopicsByPage;
DROP PROCEDURE IF EXISTS up_Forums_GetBestTopics;
DROP PROCEDURE IF EXISTS up_Forums_GetTopicDetails;
DROP PROCEDURE IF EXISTS up_Forums_InsertTopic;
DROP PROCEDURE IF EXISTS up_Forums_AddClickDown;
DROP PROCEDURE IF EXISTS up_Forums_UpdateTopic;
DROP PROCEDURE IF EXISTS up_Forums_DeleteTopic;
DROP PROCEDURE IF EXISTS up_Forums_GetTopicStatus;
DROP PROCEDURE IF EXISTS up_Forums_GetReplies;
DROP PROCEDURE IF EXISTS up_Forums_GetRepliesByPage;
DROP PROCEDURE IF EXISTS up_Forums_GetReplyDetails;
DROP PROCEDURE IF EXISTS up_Forums_InsertReply;
DROP PROCEDURE IF EXISTS up_Forums_UpdateReply;
DROP PROCEDURE IF EXISTS up_Forums_DeleteReply;
DROP PROCEDURE IF EXISTS up_Forums_GetMembers;
DROP PROCEDURE IF EXISTS up_Forums_GetMemberDetails;
DROP PROCEDURE IF EXISTS up_Forums_GetMemberID;
DROP PROCEDURE IF EXISTS up_Forums_InsertMember;
DROP PROCEDURE IF EXISTS up_Forums_UpdateMember;
DROP PROCEDURE IF EXISTS up_Forums_DeleteMember;
DROP PROCEDURE IF EXISTS up_Forums_GetPostsByID;
DROP PROCEDURE IF EXISTS up_Forums_GetRepliesByID;
DROP PROCEDURE IF EXISTS up_Forums_GetToplinePosts;
DROP PROCEDURE IF EXISTS up_Forums_GetForumPostsByField;
DROP PROCEDURE IF EXISTS up_Forums_GetForumTec;
DROP PROCEDURE IF EXISTS up_Forums_GetUserByUserName;
DROP PROCEDURE IF EXISTS up_Forums_GetPostsStatus;

DROP FUNCTION IF EXISTS fn_Forums_TopicReplies;
DROP FUNCTION IF EXISTS fn_Forums_ForumTopics;
DROP FUNCTION IF EXISTS fn_Forums_ForumPosts;

DROP TABLE IF EXISTS Forums_Replies;
DROP TABLE IF EXISTS Forums_Topics;
DROP TABLE IF EXISTS Forums_Forums;
DROP TABLE IF EXISTS Forums_Categories;
DROP TABLE IF EXISTS Forums_Members;

-- ---------------------------------------------------------------------------------------------
-- Tables. Deleting a category deletes its forums, a forum its topics, a topic its replies.
-- ---------------------------------------------------------------------------------------------

CREATE TABLE Forums_Categories (
	CategoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name VARCHAR(100) NOT NULL,
	Position INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Forums_Forums (
	ForumID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CategoryID INT NOT NULL,
	Name VARCHAR(100) NOT NULL,
	Description VARCHAR(1000) NULL,
	Position INT NOT NULL DEFAULT 0,
	FOREIGN KEY (CategoryID) REFERENCES Forums_Categories (CategoryID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One member profile a user (Users.UserID); member names are unique.
CREATE TABLE Forums_Members (
	MemberID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserID INT NOT NULL,
	MemberName VARCHAR(50) NOT NULL,
	ShowEmail TINYINT(1) NOT NULL DEFAULT 0,
	Phone VARCHAR(50) NULL,
	Signature VARCHAR(500) NULL,
	AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	UNIQUE KEY UK_Forums_Members_UserID (UserID),
	UNIQUE KEY UK_Forums_Members_MemberName (MemberName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- MemberID has no foreign key: a deleted member's topics and replies stay, with an empty author.
CREATE TABLE Forums_Topics (
	TopicID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ForumID INT NOT NULL,
	Subject VARCHAR(1000) NOT NULL,
	Message TEXT NOT NULL,
	MemberID INT NOT NULL,
	MemberIP VARCHAR(45) NOT NULL DEFAULT '',
	AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	IsBest TINYINT(1) NOT NULL DEFAULT 0,
	IsTop TINYINT(1) NOT NULL DEFAULT 0,
	Click INT NOT NULL DEFAULT 0,
	KEY IX_Forums_Topics_MemberID (MemberID),
	FOREIGN KEY (ForumID) REFERENCES Forums_Forums (ForumID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Forums_Replies (
	ReplyID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	TopicID INT NOT NULL,
	ForumID INT NOT NULL,
	Subject VARCHAR(1000) NOT NULL,
	Message TEXT NOT NULL,
	MemberID INT NOT NULL,
	MemberIP VARCHAR(45) NOT NULL DEFAULT '',
	AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	KEY IX_Forums_Replies_MemberID (MemberID),
	FOREIGN KEY (TopicID) REFERENCES Forums_Topics (TopicID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The pages post to forum 1 and link to it.
INSERT INTO Forums_Categories (CategoryID, Name, Position) VALUES (1, '客户留言', 1);
INSERT INTO Forums_Forums (ForumID, CategoryID, Name, Description, Position) VALUES (1, 1, '客户留言', '客户留言', 1);

DELIMITER //

-- ---------------------------------------------------------------------------------------------
-- Counts
-- ---------------------------------------------------------------------------------------------

CREATE FUNCTION fn_Forums_TopicReplies(TopicID INT) RETURNS INT READS SQL DATA
BEGIN
	RETURN (SELECT COUNT(*) FROM Forums_Replies r WHERE r.TopicID = TopicID);
END//

CREATE FUNCTION fn_Forums_ForumTopics(ForumID INT) RETURNS INT READS SQL DATA
BEGIN
	RETURN (SELECT COUNT(*) FROM Forums_Topics t WHERE t.ForumID = ForumID);
END//

-- Posts are topics and replies.
CREATE FUNCTION fn_Forums_ForumPosts(ForumID INT) RETURNS INT READS SQL DATA
BEGIN
	RETURN (SELECT COUNT(*) FROM Forums_Topics t WHERE t.ForumID = ForumID)
		+ (SELECT COUNT(*) FROM Forums_Replies r JOIN Forums_Topics t ON t.TopicID = r.TopicID WHERE t.ForumID = ForumID);
END//

-- ---------------------------------------------------------------------------------------------
-- Categories
-- ---------------------------------------------------------------------------------------------

CREATE PROCEDURE up_Forums_GetCategories()
BEGIN
	SELECT c.CategoryID, c.Name, c.Position
	FROM Forums_Categories c
	ORDER BY c.Position, c.CategoryID;
END//

CREATE PROCEDURE up_Forums_GetCategoryDetails(IN CategoryID INT)
BEGIN
	SELECT c.CategoryID, c.Name, c.Position
	FROM Forums_Categories c
	WHERE c.CategoryID = CategoryID;
END//

CREATE PROCEDURE up_Forums_InsertCategory(IN Name VARCHAR(100), IN Position INT, OUT CategoryID INT)
BEGIN
	INSERT INTO Forums_Categories (Name, Position) VALUES (Name, Position);
	SET CategoryID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Forums_UpdateCategory(IN CategoryID INT, IN Name VARCHAR(100), IN Position INT)
BEGIN
	UPDATE Forums_Categories c SET c.Name = Name, c.Position = Position
	WHERE c.CategoryID = CategoryID;
END//

CREATE PROCEDURE up_Forums_DeleteCategory(IN CategoryID INT)
BEGIN
	DELETE FROM Forums_Categories WHERE Forums_Categories.CategoryID = CategoryID;
END//

-- ---------------------------------------------------------------------------------------------
-- Forums. Every forum list returns the rows of vw_Forums_Forums: the forum with its topic and
-- post (topics and replies) counts.
-- ---------------------------------------------------------------------------------------------

CREATE VIEW vw_Forums_Forums AS
SELECT f.ForumID, f.CategoryID, f.Name, f.Description, f.Position, fn_Forums_ForumTopics(f.ForumID) AS Topics,
	fn_Forums_ForumPosts(f.ForumID) AS Posts
FROM Forums_Forums f//

CREATE PROCEDURE up_Forums_GetForums(IN CategoryID INT)
BEGIN
	SELECT * FROM vw_Forums_Forums f
	WHERE f.CategoryID = CategoryID
	ORDER BY f.Position, f.ForumID;
END//

CREATE PROCEDURE up_Forums_GetForumDetails(IN ForumID INT)
BEGIN
	SELECT * FROM vw_Forums_Forums f
	WHERE f.ForumID = ForumID;
END//

CREATE PROCEDURE up_Forums_InsertForum(IN CategoryID INT, IN Name VARCHAR(100), IN Description VARCHAR(1000),
	IN Position INT, OUT ForumID INT)
BEGIN
	INSERT INTO Forums_Forums (CategoryID, Name, Description, Position)
	VALUES (CategoryID, Name, Description, Position);
	SET ForumID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Forums_UpdateForum(IN ForumID INT, IN Name VARCHAR(100), IN Description VARCHAR(1000), IN Position INT)
BEGIN
	UPDATE Forums_Forums f SET f.Name = Name, f.Description = Description, f.Position = Position
	WHERE f.ForumID = ForumID;
END//

CREATE PROCEDURE up_Forums_DeleteForum(IN ForumID INT)
BEGIN
	DELETE FROM Forums_Forums WHERE Forums_Forums.ForumID = ForumID;
END//

-- The TopNum busiest forums (most posts) first.
CREATE PROCEDURE up_Forums_GetForumBiz(IN TopNum INT)
BEGIN
	SELECT * FROM vw_Forums_Forums f
	ORDER BY f.Posts DESC, f.ForumID
	LIMIT TopNum;
END//

-- ---------------------------------------------------------------------------------------------
-- Topics. Every topic list returns the rows of vw_Forums_Topics: the topic with its category,
-- reply count and author (UserID -1 and empty name and email when the member is gone). Lists show
-- pinned topics (IsTop) first, then the newest. Paged lists: 20 topics a page, pages start at 1,
-- the whole count in TotalCount.
-- ---------------------------------------------------------------------------------------------

CREATE VIEW vw_Forums_Topics AS
SELECT f.CategoryID, t.ForumID, t.TopicID, t.Subject, t.Message, t.AddedDate, fn_Forums_TopicReplies(t.TopicID) AS TopicReplies,
	t.MemberID, COALESCE(m.UserID, -1) AS UserID, t.MemberIP, COALESCE(m.MemberName, '') AS MemberName,
	COALESCE(u.EmailAddress, '') AS Email, COALESCE(m.ShowEmail, 0) AS ShowEmail, t.IsBest, t.IsTop, t.Click
FROM Forums_Topics t
	JOIN Forums_Forums f ON f.ForumID = t.ForumID
	LEFT JOIN Forums_Members m ON m.MemberID = t.MemberID
	LEFT JOIN Users u ON u.UserID = m.UserID//

CREATE PROCEDURE up_Forums_GetTopicDetails(IN TopicID INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	WHERE t.TopicID = TopicID;
END//

CREATE PROCEDURE up_Forums_GetTopics(IN ForumID INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	WHERE t.ForumID = ForumID
	ORDER BY t.IsTop DESC, t.AddedDate DESC, t.TopicID DESC;
END//

CREATE PROCEDURE up_Forums_GetTopicsByPage(IN ForumID INT, IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 20;
	SELECT COUNT(*) INTO TotalCount FROM Forums_Topics t WHERE t.ForumID = ForumID;
	SELECT * FROM vw_Forums_Topics t
	WHERE t.ForumID = ForumID
	ORDER BY t.IsTop DESC, t.AddedDate DESC, t.TopicID DESC
	LIMIT v_Offset, 20;
END//

-- FieldID is a category (a field of forums); 0 means every field.
CREATE PROCEDURE up_Forums_GetTopicsByField(IN FieldID INT, IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 20;
	SELECT COUNT(*) INTO TotalCount
	FROM Forums_Topics t JOIN Forums_Forums f ON f.ForumID = t.ForumID
	WHERE FieldID = 0 OR f.CategoryID = FieldID;
	SELECT * FROM vw_Forums_Topics t
	WHERE FieldID = 0 OR t.CategoryID = FieldID
	ORDER BY t.IsTop DESC, t.AddedDate DESC, t.TopicID DESC
	LIMIT v_Offset, 20;
END//

-- The TopNum newest topics of every forum.
CREATE PROCEDURE up_Forums_GetToplineTopics(IN TopNum INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	ORDER BY t.AddedDate DESC, t.TopicID DESC
	LIMIT TopNum;
END//

-- The TopNum members with the most topics; Topics is their topic count.
CREATE PROCEDURE up_Forums_GetToplineAuthors(IN TopNum INT)
BEGIN
	SELECT m.MemberID, m.UserID, m.MemberName, COALESCE(u.EmailAddress, '') AS Email, m.ShowEmail,
		COUNT(*) AS Topics
	FROM Forums_Members m
		JOIN Forums_Topics t ON t.MemberID = m.MemberID
		LEFT JOIN Users u ON u.UserID = m.UserID
	GROUP BY m.MemberID, m.UserID, m.MemberName, u.EmailAddress, m.ShowEmail
	ORDER BY Topics DESC, m.MemberID
	LIMIT TopNum;
END//

-- The forum's topics whose subject or message holds SearchKey.
CREATE PROCEDURE up_Forums_SearchTopics(IN ForumID INT, IN SearchKey VARCHAR(255), IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 20;
	SELECT COUNT(*) INTO TotalCount
	FROM Forums_Topics t
	WHERE t.ForumID = ForumID
		AND (INSTR(t.Subject, SearchKey) > 0 OR INSTR(t.Message, SearchKey) > 0);
	SELECT * FROM vw_Forums_Topics t
	WHERE t.ForumID = ForumID
		AND (INSTR(t.Subject, SearchKey) > 0 OR INSTR(t.Message, SearchKey) > 0)
	ORDER BY t.IsTop DESC, t.AddedDate DESC, t.TopicID DESC
	LIMIT v_Offset, 20;
END//

-- The forum's best topics (IsBest), newest first.
CREATE PROCEDURE up_Forums_GetBestTopicsByPage(IN ForumID INT, IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 20;
	SELECT COUNT(*) INTO TotalCount FROM Forums_Topics t WHERE t.ForumID = ForumID AND t.IsBest = 1;
	SELECT * FROM vw_Forums_Topics t
	WHERE t.ForumID = ForumID AND t.IsBest = 1
	ORDER BY t.AddedDate DESC, t.TopicID DESC
	LIMIT v_Offset, 20;
END//

-- The forum's TopNum newest best topics.
CREATE PROCEDURE up_Forums_GetBestTopics(IN ForumID INT, IN TopNum INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	WHERE t.ForumID = ForumID AND t.IsBest = 1
	ORDER BY t.AddedDate DESC, t.TopicID DESC
	LIMIT TopNum;
END//

CREATE PROCEDURE up_Forums_InsertTopic(IN ForumID INT, IN Subject VARCHAR(1000), IN Message TEXT, IN MemberID INT,
	IN MemberIP VARCHAR(45), IN IsTop TINYINT(1), OUT TopicID INT)
BEGIN
	INSERT INTO Forums_Topics (ForumID, Subject, Message, MemberID, MemberIP, IsTop)
	VALUES (ForumID, Subject, Message, MemberID, MemberIP, IsTop);
	SET TopicID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Forums_AddClickDown(IN TopicID INT)
BEGIN
	UPDATE Forums_Topics t SET t.Click = t.Click + 1 WHERE t.TopicID = TopicID;
END//

CREATE PROCEDURE up_Forums_UpdateTopic(IN TopicID INT, IN Subject VARCHAR(1000), IN Message TEXT,
	IN IsBest TINYINT(1), IN IsTop TINYINT(1))
BEGIN
	UPDATE Forums_Topics t SET t.Subject = Subject, t.Message = Message, t.IsBest = IsBest, t.IsTop = IsTop
	WHERE t.TopicID = TopicID;
END//

-- The topic's replies go with it.
CREATE PROCEDURE up_Forums_DeleteTopic(IN TopicID INT)
BEGIN
	DELETE FROM Forums_Topics WHERE Forums_Topics.TopicID = TopicID;
END//

-- One row for the forum with its topic count, which is TotalCount too.
CREATE PROCEDURE up_Forums_GetTopicStatus(IN ForumID INT, OUT TotalCount INT)
BEGIN
	SET TotalCount = fn_Forums_ForumTopics(ForumID);
	SELECT f.ForumID, f.Name, fn_Forums_ForumTopics(f.ForumID) AS Topics
	FROM Forums_Forums f
	WHERE f.ForumID = ForumID;
END//

-- ---------------------------------------------------------------------------------------------
-- Replies. Every reply list returns the rows of vw_Forums_Replies (the reply with its author, as
-- in vw_Forums_Topics, and the author's signature), oldest first.
-- ---------------------------------------------------------------------------------------------

CREATE VIEW vw_Forums_Replies AS
SELECT r.ReplyID, r.TopicID, r.ForumID, r.Subject, r.Message, r.AddedDate, r.MemberID, r.MemberIP,
	COALESCE(m.UserID, -1) AS UserID, COALESCE(m.MemberName, '') AS MemberName,
	COALESCE(u.EmailAddress, '') AS Email, COALESCE(m.ShowEmail, 0) AS ShowEmail,
	COALESCE(m.Signature, '') AS Signature
FROM Forums_Replies r
	LEFT JOIN Forums_Members m ON m.MemberID = r.MemberID
	LEFT JOIN Users u ON u.UserID = m.UserID//

CREATE PROCEDURE up_Forums_GetReplyDetails(IN ReplyID INT)
BEGIN
	SELECT * FROM vw_Forums_Replies r
	WHERE r.ReplyID = ReplyID;
END//

CREATE PROCEDURE up_Forums_GetReplies(IN TopicID INT)
BEGIN
	SELECT * FROM vw_Forums_Replies r
	WHERE r.TopicID = TopicID
	ORDER BY r.AddedDate, r.ReplyID;
END//

-- Pages of PageSize replies, starting at 1.
CREATE PROCEDURE up_Forums_GetRepliesByPage(IN TopicID INT, IN PageNumber INT, IN PageSize INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * PageSize;
	SELECT * FROM vw_Forums_Replies r
	WHERE r.TopicID = TopicID
	ORDER BY r.AddedDate, r.ReplyID
	LIMIT v_Offset, PageSize;
END//

CREATE PROCEDURE up_Forums_InsertReply(IN ForumID INT, IN TopicID INT, IN Subject VARCHAR(1000), IN Message TEXT,
	IN MemberID INT, IN MemberIP VARCHAR(45), OUT ReplyID INT)
BEGIN
	INSERT INTO Forums_Replies (TopicID, ForumID, Subject, Message, MemberID, MemberIP)
	VALUES (TopicID, ForumID, Subject, Message, MemberID, MemberIP);
	SET ReplyID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Forums_UpdateReply(IN ReplyID INT, IN Subject VARCHAR(1000), IN Message TEXT)
BEGIN
	UPDATE Forums_Replies r SET r.Subject = Subject, r.Message = Message
	WHERE r.ReplyID = ReplyID;
END//

CREATE PROCEDURE up_Forums_DeleteReply(IN ReplyID INT)
BEGIN
	DELETE FROM Forums_Replies WHERE Forums_Replies.ReplyID = ReplyID;
END//

-- ---------------------------------------------------------------------------------------------
-- Members
-- ---------------------------------------------------------------------------------------------

CREATE PROCEDURE up_Forums_GetMembers()
BEGIN
	SELECT m.MemberID, m.UserID, m.MemberName, COALESCE(u.EmailAddress, '') AS Email, m.ShowEmail,
		m.Phone, m.Signature, m.AddedDate
	FROM Forums_Members m
		LEFT JOIN Users u ON u.UserID = m.UserID
	ORDER BY m.MemberID;
END//

CREATE PROCEDURE up_Forums_GetMemberDetails(IN MemberID INT)
BEGIN
	SELECT m.MemberID, m.UserID, m.MemberName, COALESCE(u.EmailAddress, '') AS Email, m.ShowEmail,
		m.Phone, m.Signature, m.AddedDate
	FROM Forums_Members m
		LEFT JOIN Users u ON u.UserID = m.UserID
	WHERE m.MemberID = MemberID;
END//

-- MemberID is -1 when the user has no member profile.
CREATE PROCEDURE up_Forums_GetMemberID(IN UserID INT, OUT MemberID INT)
BEGIN
	SET MemberID = COALESCE((SELECT m.MemberID FROM Forums_Members m WHERE m.UserID = UserID), -1);
END//

-- MemberID is -1 when the member name is taken or the user already has a member profile.
CREATE PROCEDURE up_Forums_InsertMember(IN UserID INT, IN MemberName VARCHAR(50), IN ShowEmail TINYINT(1),
	IN Phone VARCHAR(50), IN Signature VARCHAR(500), OUT MemberID INT)
BEGIN
	IF EXISTS (SELECT 1 FROM Forums_Members m WHERE m.MemberName = MemberName OR m.UserID = UserID) THEN
		SET MemberID = -1;
	ELSE
		INSERT INTO Forums_Members (UserID, MemberName, ShowEmail, Phone, Signature)
		VALUES (UserID, MemberName, ShowEmail, Phone, Signature);
		SET MemberID = LAST_INSERT_ID();
	END IF;
END//

-- Changes nothing when another member has the name.
CREATE PROCEDURE up_Forums_UpdateMember(IN MemberID INT, IN MemberName VARCHAR(50), IN ShowEmail TINYINT(1),
	IN Phone VARCHAR(50), IN Signature VARCHAR(500))
BEGIN
	UPDATE Forums_Members m
	SET m.MemberName = MemberName, m.ShowEmail = ShowEmail, m.Phone = Phone, m.Signature = Signature
	WHERE m.MemberID = MemberID
		AND NOT EXISTS (SELECT 1 FROM Forums_Members o WHERE o.MemberName = MemberName AND o.MemberID <> MemberID);
END//

CREATE PROCEDURE up_Forums_DeleteMember(IN MemberID INT)
BEGIN
	DELETE FROM Forums_Members WHERE Forums_Members.MemberID = MemberID;
END//

-- ---------------------------------------------------------------------------------------------
-- Posts: a post is a topic or a reply.
-- ---------------------------------------------------------------------------------------------

-- The topic PostID.
CREATE PROCEDURE up_Forums_GetPostsByID(IN PostID INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	WHERE t.TopicID = PostID;
END//

-- The replies of the topic PostID.
CREATE PROCEDURE up_Forums_GetRepliesByID(IN PostID INT)
BEGIN
	SELECT * FROM vw_Forums_Replies r
	WHERE r.TopicID = PostID
	ORDER BY r.AddedDate, r.ReplyID;
END//

-- The TopNum newest posts, topics and replies together (ReplyID 0 on a topic).
CREATE PROCEDURE up_Forums_GetToplinePosts(IN TopNum INT)
BEGIN
	SELECT p.TopicID, p.ReplyID, p.ForumID, p.Subject, p.AddedDate, p.MemberID, p.MemberName
	FROM (SELECT t.TopicID, 0 AS ReplyID, t.ForumID, t.Subject, t.AddedDate, t.MemberID,
			COALESCE(m.MemberName, '') AS MemberName
		FROM Forums_Topics t LEFT JOIN Forums_Members m ON m.MemberID = t.MemberID
		UNION ALL
		SELECT r.TopicID, r.ReplyID, r.ForumID, r.Subject, r.AddedDate, r.MemberID,
			COALESCE(m.MemberName, '') AS MemberName
		FROM Forums_Replies r LEFT JOIN Forums_Members m ON m.MemberID = r.MemberID) p
	ORDER BY p.AddedDate DESC, p.TopicID DESC, p.ReplyID DESC
	LIMIT TopNum;
END//

-- The topics of the category FieldID, as in up_Forums_GetTopicsByField, with pages of PageSize
-- topics; PageIndex starts at 1.
CREATE PROCEDURE up_Forums_GetForumPostsByField(IN FieldID INT, IN PageSize INT, IN PageIndex INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageIndex - 1) * PageSize;
	SELECT COUNT(*) INTO TotalCount
	FROM Forums_Topics t JOIN Forums_Forums f ON f.ForumID = t.ForumID
	WHERE f.CategoryID = FieldID;
	SELECT * FROM vw_Forums_Topics t
	WHERE t.CategoryID = FieldID
	ORDER BY t.IsTop DESC, t.AddedDate DESC, t.TopicID DESC
	LIMIT v_Offset, PageSize;
END//

-- The TopNum most read topics (highest Click) first.
CREATE PROCEDURE up_Forums_GetForumTec(IN TopNum INT)
BEGIN
	SELECT * FROM vw_Forums_Topics t
	ORDER BY t.Click DESC, t.TopicID DESC
	LIMIT TopNum;
END//

-- The user and its member profile (MemberID -1 when it has none); no row for an unknown name.
CREATE PROCEDURE up_Forums_GetUserByUserName(IN UserName VARCHAR(255))
BEGIN
	SELECT u.UserID, u.UserName, u.EmailAddress AS Email, COALESCE(m.MemberID, -1) AS MemberID, m.MemberName,
		m.ShowEmail, m.Phone, m.Signature, m.AddedDate
	FROM Users u
		LEFT JOIN Forums_Members m ON m.UserID = u.UserID
	WHERE u.UserName = UserName;
END//

-- The forums of the category GroupID with their counts; TotalCount is the number of posts (topics
-- and replies) in them all.
CREATE PROCEDURE up_Forums_GetPostsStatus(IN GroupID INT, OUT TotalCount INT)
BEGIN
	SELECT COALESCE(SUM(fn_Forums_ForumPosts(f.ForumID)), 0) INTO TotalCount
	FROM Forums_Forums f
	WHERE f.CategoryID = GroupID;
	SELECT * FROM vw_Forums_Forums f
	WHERE f.CategoryID = GroupID
	ORDER BY f.Position, f.ForumID;
END//

DELIMITER ;
