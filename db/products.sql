-- ProductManager: product categories, products and their procedures (MariaDB stands in for SQL Server).
-- It can be loaded again: it drops what it creates. Every column inside a procedure is written with
-- its table's alias, since an unqualified name that matches a parameter means the parameter.
-- ExecuteNonQuery on a CALL returns the rows of every statement added up, so each Update, Delete
-- and click procedure is one statement (its caller checks for 1).

SET NAMES utf8mb4;

DROP TABLE IF EXISTS Shop_Products;
DROP TABLE IF EXISTS Shop_Categories;

CREATE TABLE Shop_Categories (
	ProdCateID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProdCateName VARCHAR(50) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE Shop_Products (
	ProdID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProdCateID INT NOT NULL,
	ProdName VARCHAR(400) NOT NULL,
	ProdDesc TEXT NOT NULL,
	-- The picture's file name in /ProdPic/, or "0" for none.
	PictUrl VARCHAR(255) NOT NULL,
	Click INT NOT NULL DEFAULT 0,
	KEY (ProdCateID)
) DEFAULT CHARSET=utf8mb4;

-- ShowProduct starts on the first category of the list.
INSERT INTO Shop_Categories (ProdCateID, ProdCateName) VALUES (1, '产品');

DROP PROCEDURE IF EXISTS up_Shop_GetCategories;
DROP PROCEDURE IF EXISTS up_Shop_GetCategoryDetails;
DROP PROCEDURE IF EXISTS up_Shop_InsertCategory;
DROP PROCEDURE IF EXISTS up_Shop_UpdateCategory;
DROP PROCEDURE IF EXISTS up_Shop_DeleteCategory;
DROP PROCEDURE IF EXISTS up_Shop_GetProduct;
DROP PROCEDURE IF EXISTS up_Shop_GetProdTopline;
DROP PROCEDURE IF EXISTS up_Shop_GetProductDetails;
DROP PROCEDURE IF EXISTS up_Shop_GetProdCount;
DROP PROCEDURE IF EXISTS up_Shop_InsertProduct;
DROP PROCEDURE IF EXISTS up_Shop_UpdateProduct;
DROP PROCEDURE IF EXISTS up_Shop_DeleteProduct;
DROP PROCEDURE IF EXISTS up_Shop_AddProductClick;
DROP PROCEDURE IF EXISTS up_Shop_ProductSearch;
DROP PROCEDURE IF EXISTS up_Shop_AdmProdSearch;

DELIMITER //
CREATE PROCEDURE up_Shop_GetCategories()
BEGIN
	SELECT c.ProdCateID, c.ProdCateName FROM Shop_Categories c ORDER BY c.ProdCateID;
END//

CREATE PROCEDURE up_Shop_GetCategoryDetails(IN ProdCateID INT)
BEGIN
	SELECT c.ProdCateID, c.ProdCateName FROM Shop_Categories c WHERE c.ProdCateID = ProdCateID;
END//

CREATE PROCEDURE up_Shop_InsertCategory(IN ProdCateName VARCHAR(50), OUT ProdCateID INT)
BEGIN
	INSERT INTO Shop_Categories (ProdCateName) VALUES (ProdCateName);
	SET ProdCateID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Shop_UpdateCategory(IN ProdCateID INT, IN ProdCateName VARCHAR(50))
BEGIN
	UPDATE Shop_Categories c SET c.ProdCateName = ProdCateName WHERE c.ProdCateID = ProdCateID;
END//

CREATE PROCEDURE up_Shop_DeleteCategory(IN ProdCateID INT)
BEGIN
	DELETE FROM Shop_Categories WHERE Shop_Categories.ProdCateID = ProdCateID;
END//

-- The products of a category, newest first; TopNum 0 (what the product admin passes): all of them.
CREATE PROCEDURE up_Shop_GetProduct(IN ProdCateID INT, IN TopNum INT)
BEGIN
	DECLARE v_TopNum INT DEFAULT IF(TopNum > 0, TopNum, 2147483647);
	SELECT p.ProdID, p.ProdCateID, c.ProdCateName, p.ProdName, p.ProdDesc, p.PictUrl, p.Click
	FROM Shop_Products p LEFT JOIN Shop_Categories c ON c.ProdCateID = p.ProdCateID
	WHERE p.ProdCateID = ProdCateID
	ORDER BY p.ProdID DESC LIMIT v_TopNum;
END//

-- The TopNum newest products of a category; ProdCateID 0 (what the home page passes): of every category.
CREATE PROCEDURE up_Shop_GetProdTopline(IN ProdCateID INT, IN TopNum INT)
BEGIN
	SELECT p.ProdID, p.ProdName
	FROM Shop_Products p
	WHERE ProdCateID = 0 OR p.ProdCateID = ProdCateID
	ORDER BY p.ProdID DESC LIMIT TopNum;
END//

CREATE PROCEDURE up_Shop_GetProductDetails(IN ProdID INT)
BEGIN
	SELECT p.ProdID, p.ProdCateID, p.ProdName, p.ProdDesc, p.PictUrl, p.Click
	FROM Shop_Products p WHERE p.ProdID = ProdID;
END//

CREATE PROCEDURE up_Shop_GetProdCount(OUT ProdCount INT)
BEGIN
	SELECT COUNT(*) INTO ProdCount FROM Shop_Products;
END//

CREATE PROCEDURE up_Shop_InsertProduct(IN ProdCateID INT, IN ProdName VARCHAR(400), IN ProdDesc TEXT, IN PictUrl VARCHAR(255), OUT ProdID INT)
BEGIN
	INSERT INTO Shop_Products (ProdCateID, ProdName, ProdDesc, PictUrl) VALUES (ProdCateID, ProdName, ProdDesc, PictUrl);
	SET ProdID = LAST_INSERT_ID();
END//

CREATE PROCEDURE up_Shop_UpdateProduct(IN ProdID INT, IN ProdCateID INT, IN ProdName VARCHAR(400), IN ProdDesc TEXT, IN PictUrl VARCHAR(255))
BEGIN
	UPDATE Shop_Products p SET p.ProdCateID = ProdCateID, p.ProdName = ProdName, p.ProdDesc = ProdDesc, p.PictUrl = PictUrl
	WHERE p.ProdID = ProdID;
END//

CREATE PROCEDURE up_Shop_DeleteProduct(IN ProdID INT)
BEGIN
	DELETE FROM Shop_Products WHERE Shop_Products.ProdID = ProdID;
END//

CREATE PROCEDURE up_Shop_AddProductClick(IN ProdID INT)
BEGIN
	UPDATE Shop_Products p SET p.Click = p.Click + 1 WHERE p.ProdID = ProdID;
END//

-- The products of the category whose name or description holds SearchVar,
-- 10 a page from PageNumber 1, with the whole count in TotalCount.
CREATE PROCEDURE up_Shop_ProductSearch(IN SearchVar VARCHAR(100), IN ProdCateID INT, IN PageNumber INT, OUT TotalCount INT)
BEGIN
	DECLARE v_Offset INT DEFAULT (PageNumber - 1) * 10;
	SELECT COUNT(*) INTO TotalCount FROM Shop_Products p
	WHERE p.ProdCateID = ProdCateID
		AND (p.ProdName LIKE CONCAT('%', SearchVar, '%') OR p.ProdDesc LIKE CONCAT('%', SearchVar, '%'));
	SELECT p.ProdID, c.ProdCateName, p.ProdName, p.Click
	FROM Shop_Products p LEFT JOIN Shop_Categories c ON c.ProdCateID = p.ProdCateID
	WHERE p.ProdCateID = ProdCateID
		AND (p.ProdName LIKE CONCAT('%', SearchVar, '%') OR p.ProdDesc LIKE CONCAT('%', SearchVar, '%'))
	ORDER BY p.ProdID DESC LIMIT v_Offset, 10;
END//

-- The admin's search: products of every category whose name or description holds SearchVar.
CREATE PROCEDURE up_Shop_AdmProdSearch(IN SearchVar VARCHAR(100))
BEGIN
	SELECT p.ProdID, p.ProdCateID, c.ProdCateName, p.ProdName, p.ProdDesc, p.PictUrl, p.Click
	FROM Shop_Products p LEFT JOIN Shop_Categories c ON c.ProdCateID = p.ProdCateID
	WHERE p.ProdName LIKE CONCAT('%', SearchVar, '%') OR p.ProdDesc LIKE CONCAT('%', SearchVar, '%')
	ORDER BY p.ProdID DESC;
END//
DELIMITER ;
