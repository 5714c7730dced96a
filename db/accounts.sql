-- Accounts: users, the permissions stored per user, and their procedures.
DROP TABLE IF EXISTS Permissions;
DROP TABLE IF EXISTS Users;

CREATE TABLE Users (
	UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserName VARCHAR(50) NOT NULL,
	Password VARCHAR(50) NOT NULL,
	EmailAddress VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- One row for each permission number a user holds (see SiteRoles).
CREATE TABLE Permissions (
	UserID INT NOT NULL,
	PermissionID INT NOT NULL,
	PRIMARY KEY (UserID, PermissionID)
) DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS up_Accounts_CreateUser;
DROP PROCEDURE IF EXISTS up_Accounts_UpdateUser;
DROP PROCEDURE IF EXISTS up_Accounts_GetUserDetails;
DROP PROCEDURE IF EXISTS up_Accounts_ValidateLogin;
DROP PROCEDURE IF EXISTS up_Accounts_GetUserID;
DROP PROCEDURE IF EXISTS up_Accounts_GetPermissions;
DROP PROCEDURE IF EXISTS up_Accounts_GetUsers;
DROP PROCEDURE IF EXISTS up_Accounts_GetEmail;

DELIMITER //
CREATE PROCEDURE up_Accounts_CreateUser(IN UserName VARCHAR(50), IN Password VARCHAR(50), IN EmailAddress VARCHAR(100), OUT UserID INT)
BEGIN
	IF EXISTS (SELECT * FROM Users u WHERE u.UserName = UserName OR u.EmailAddress = EmailAddress) THEN
		SET UserID = -100;
	ELSE
		INSERT INTO Users (UserName, Password, EmailAddress) VALUES (UserName, Password, EmailAddress);
		SET UserID = LAST_INSERT_ID();
	END IF;
END//

CREATE PROCEDURE up_Accounts_UpdateUser(IN UserID INT, IN UserName VARCHAR(50), IN Password VARCHAR(50), IN EmailAddress VARCHAR(100))
BEGIN
	-- A name that another user holds is refused, as CreateUser refuses it: nothing changes.
	IF NOT EXISTS (SELECT * FROM Users o WHERE o.UserName = UserName AND o.UserID <> UserID) THEN
		UPDATE Users u SET u.UserName = UserName, u.Password = Password, u.EmailAddress = EmailAddress WHERE u.UserID = UserID;
	END IF;
END//

CREATE PROCEDURE up_Accounts_GetUserDetails(IN UserID INT)
BEGIN
	SELECT u.UserID, u.UserName, u.Password, u.EmailAddress FROM Users u WHERE u.UserID = UserID;
END//

CREATE PROCEDURE up_Accounts_ValidateLogin(IN UserName VARCHAR(50), IN Password VARCHAR(50), OUT UserID INT)
BEGIN
	SET UserID = IFNULL((SELECT u.UserID FROM Users u WHERE u.UserName = UserName AND BINARY u.Password = BINARY Password), -1);
END//

CREATE PROCEDURE up_Accounts_GetUserID(IN UserName VARCHAR(50), OUT UserID INT)
BEGIN
	SET UserID = IFNULL((SELECT u.UserID FROM Users u WHERE u.UserName = UserName), -1);
END//

CREATE PROCEDURE up_Accounts_GetPermissions(IN UserID INT)
BEGIN
	SELECT p.PermissionID FROM Permissions p WHERE p.UserID = UserID;
END//

CREATE PROCEDURE up_Accounts_GetUsers(IN UserName VARCHAR(50))
BEGIN
	SELECT u.UserID, u.UserName, u.Password, u.EmailAddress FROM Users u
	WHERE u.UserName LIKE CONCAT('%', UserName, '%') ORDER BY u.UserID;
END//

CREATE PROCEDURE up_Accounts_GetEmail(IN EmailAddress VARCHAR(100))
BEGIN
	SELECT u.UserID, u.UserName, u.Password, u.EmailAddress FROM Users u
	WHERE u.EmailAddress LIKE CONCAT('%', EmailAddress, '%') ORDER BY u.UserID;
END//
DELIMITER ;
