-- NewsManager module: tables and stored procedures (MariaDB stands in for SQL Server).
-- Load with: mysql DBNAME < db/news.sql   (it can be loaded again: it drops what it creates)
-- Inside a procedure an unqualified name that matches a parameter means the parameter, so every
-- column below is written with its table's name or alias. ExecuteNonQuery on a CALL adds up the
-- rows of every statement, so each Update and Delete procedure is one statement.

SET NAMES utf8mb4;

DROP PROCEDURE IF EXISTS up_News_GetCategories;
DROP PROCEDURE IF EXISTS up_News_GetCategoryDetails;
DROP PROCEDURE IF EXISTS up_News_InsertCategory;
DROP PROCEDURE IF EXISTS up_News_UpdateCategory;
DROP PROCEDURE IF EXISTS up_News_DeleteCategory;
DROP PROCEDURE IF EXISTS up_News_GetAdminNews;
DROP PROCEDURE IF EXISTS up_News_GetNews;
DROP PROCEDURE IF EXISTS up_News_GetNewsTopline;
DROP PROCEDURE IF EXISTS up_News_GetNewsDetails;
DROP PROCEDURE IF EXISTS up_News_InsertNews;
DROP PROCEDURE IF EXISTS up_News_UpdateNews;
DROP PROCEDURE IF EXISTS up_News_DeleteNews;

DROP TABLE IF EXISTS News_Items;
DROP TABLE IF EXISTS News_Categories;

-- ---------------------------------------------------------------------------------------------
-- Tables. Deleting a category deletes its news. ExpireDate is the int the admin page passes (60);
-- ImageUrl is the picture's file name in /NewsPic/, or "0" for none.
-- ---------------------------------------------------------------------------------------------

CREATE TABLE News_Categories (
	NewsCateID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	NewsCateName VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE News_Items (
	NewsID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	NewsCateID INT NOT NULL,
	Title VARCHAR(400) NOT NULL,
	Body TEXT NOT NULL,
	ExpireDate INT NOT NULL,
	AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	Approved TINYINT(1) NOT NULL DEFAULT 0,
	ImageUrl VARCHAR(100) NOT NULL DEFAULT '0',
	FOREIGN KEY (NewsCateID) REFERENCES News_Categories (NewsCateID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ShowNews and the home page's headlines read category 1.
INSERT INTO News_Categories (NewsCateID, NewsCateName) VALUES (1, '公司新闻');

DELIMITER //

-- ---------------------------------------------------------------------------------------------
-- Categories
-- ---------------------------------------------------------------------------------------------

CREATE PROCEDURE up_News_GetCategories()
BEGIN
	SELECT c.NewsCateID, c.NewsCateName
	FROM News_Categories c
	ORDER BY c.NewsCateID;
END//

CREATE PROCEDURE up_News_GetCategoryDetails(IN NewsCateID INT)
BEGIN
	SELECT c.NewsCateID, c.NewsCateName
	FROM News_Categories c
	WHERE c.NewsCateID = NewsCateID;
END//

CREATE PROCEDURE up_News_InsertCategory(IN NewsCateName VARCHAR(100), OUT NewsCateID INT)
BEGIN
	INSERT INTO News_Categories (NewsCateName) VALUES (NewsCateName);
	SET NewsCateID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_News_UpdateCategory(IN NewsCateID INT, IN NewsCateName VARCHAR(100))
BEGIN
	UPDATE News_Categories c SET c.NewsCateName = NewsCateName
	WHERE c.NewsCateID = NewsCateID;
END//

CREATE PROCEDURE up_News_DeleteCategory(IN NewsCateID INT)
BEGIN
	DELETE FROM News_Categories WHERE News_Categories.NewsCateID = NewsCateID;
END//

-- ---------------------------------------------------------------------------------------------
-- News
-- ---------------------------------------------------------------------------------------------

-- The category's approved news when CurrentApprovedOnly is set, its pending news when not, newest
-- first, the body cut to AbstractLength characters; TopNum 0 (what the news admin passes) means
-- every row.
CREATE PROCEDURE up_News_GetAdminNews(IN NewsCateID INT, IN CurrentApprovedOnly TINYINT(1), IN AbstractLength INT, IN TopNum INT)
BEGIN
	DECLARE v_TopNum INT DEFAULT IF(TopNum > 0, TopNum, 2147483647);
	SELECT n.NewsID, n.Title, LEFT(n.Body, AbstractLength) AS Body, n.AddedDate, n.Approved, n.ImageUrl
	FROM News_Items n
	WHERE n.NewsCateID = NewsCateID AND n.Approved = IF(CurrentApprovedOnly, 1, 0)
	ORDER BY n.AddedDate DESC, n.NewsID DESC
	LIMIT v_TopNum;
END//

-- The category's approved news, newest first, 10 a page (pages start at 1), with the whole count
-- in TotalCount.
CREATE PROCEDURE up_News_GetNews(IN NewsCateID INT, IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 10;
	SELECT COUNT(*) INTO TotalCount FROM News_Items n WHERE n.NewsCateID = NewsCateID AND n.Approved = 1;
	SELECT n.NewsID, n.Title, n.AddedDate
	FROM News_Items n
	WHERE n.NewsCateID = NewsCateID AND n.Approved = 1
	ORDER BY n.AddedDate DESC, n.NewsID DESC
	LIMIT v_Offset, 10;
END//

-- The category's TopNum newest approved news.
CREATE PROCEDURE up_News_GetNewsTopline(IN NewsCateID INT, IN TopNum INT)
BEGIN
	SELECT n.NewsID, n.Title, n.AddedDate
	FROM News_Items n
	WHERE n.NewsCateID = NewsCateID AND n.Approved = 1
	ORDER BY n.AddedDate DESC, n.NewsID DESC
	LIMIT TopNum;
END//

CREATE PROCEDURE up_News_GetNewsDetails(IN NewsID INT)
BEGIN
	SELECT n.NewsID, n.NewsCateID, n.Title, n.Body, n.ExpireDate, n.AddedDate, n.Approved, n.ImageUrl
	FROM News_Items n
	WHERE n.NewsID = NewsID;
END//

CREATE PROCEDURE up_News_InsertNews(IN NewsCateID INT, IN Title VARCHAR(400), IN Body TEXT, IN ExpireDate INT,
	IN Approved TINYINT(1), IN ImageUrl VARCHAR(100), OUT NewsID INT)
BEGIN
	INSERT INTO News_Items (NewsCateID, Title, Body, ExpireDate, Approved, ImageUrl)
	VALUES (NewsCateID, Title, Body, ExpireDate, Approved, ImageUrl);
	SET NewsID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_News_UpdateNews(IN NewsID INT, IN Title VARCHAR(400), IN Body TEXT, IN ExpireDate INT, IN Approved TINYINT(1))
BEGIN
	UPDATE News_Items n SET n.Title = Title, n.Body = Body, n.ExpireDate = ExpireDate, n.Approved = Approved
	WHERE n.NewsID = NewsID;
END//

CREATE PROCEDURE up_News_DeleteNews(IN NewsID INT)
BEGIN
	DELETE FROM News_Items WHERE News_Items.NewsID = NewsID;
END//

DELIMITER ;
