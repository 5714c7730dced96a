using System;
using System.Data;
using TorleTia.WebModules.Business;
using TorleTia.WebModules.Forums.Data;

namespace TorleTia.WebModules.Forums.Business
{	
	/// <summary>
	/// Represents a forum member
	/// </summary>
	public sealed class Member : BizObject
	{
		#region Private properties
		private int memberID;
		private int userID;
		private string memberName;
		/// <summary>
		/// Create and Update do not pass Email on. Its value comes only from the loaded row.
		/// </summary>
		private string email;
		private bool showEmail;
		private string signature;
		private DateTime addedDate;
        private string phone;
		#endregion 

		#region Constructors
		/// <summary>
		/// Create a new Member object
		/// </summary>
		public Member()
		{
			// Set internal properties to their defaults
			ResetProperties();
		}

		/// <summary>
		/// Create a new Member object using the existing Member
		/// </summary>
		public Member(int existingMemberID)
		{
			// Loads at once, so each construction is a database read.
			memberID = existingMemberID;
			LoadFromID();
		}
		/// <summary>
		/// Create a new Member object using an existing Member
		/// </summary>
		public Member(Member existingMember)
		{
			// Only the ID is copied. The fields are reread from the database.
			memberID = existingMember.ID;
			LoadFromID();
		}
		#endregion 

		#region Private methods
		/// <summary>
		/// Loads the properties of the current object from the database
		/// </summary>
		private void LoadFromID()
		{
			// Create the Members Data Component
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();

			// Copy the result from the Data Component to our properties
			TorleTia.WebModules.Forums.Data.MemberDetails memberDetails = members.GetDetails(memberID);
			memberID = memberDetails.MemberID;
			// userID links the member to a user account. It has no setter and is set only from the
			// stored row.
			userID = memberDetails.UserID;
			memberName = memberDetails.MemberName;
			email = memberDetails.Email;
			showEmail = memberDetails.ShowEmail;
			signature = memberDetails.Signature;
			addedDate = memberDetails.AddedDate;
            phone = memberDetails.Phone;
		}
		#endregion 
		#region Public methods

		/// <summary>
		/// Load member
		/// </summary>
		public int LoadFromID(int existingMemberID)
		{
			memberID = existingMemberID;
			LoadFromID();
			return memberID;
		}
		/// <summary>
		/// Load member by UserID
		/// </summary>
		public int LoadFromUser(int memberUserID)
		{
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();
			// -1 from GetMemberID means the user has no member row. Resetting clears any member
			// loaded before, so callers should test the returned ID.
			memberID = members.GetMemberID(memberUserID);
			if (memberID == -1)
				ResetProperties();
			else
				LoadFromID();

			return memberID;
		}

		/// <summary>
		/// Set the properties to their default values
		/// </summary>
		private	 void ResetProperties()
		{
			// -1 marks no stored row. LoadFromUser and Delete can both leave the object in this
			// state.
			memberID = -1;
			userID = -1;
			memberName = "";
			email = "";
			showEmail = false;
			signature = "";
			// new DateTime() is DateTime.MinValue, the value AddedDate shows until a row is
			// loaded.
			addedDate = new DateTime();
            phone = "";
		}

		/// <summary>
		/// Create a new member
		/// </summary>
		/// <param name="memberUserID">User ID</param>
		/// <param name="memberName">Member name</param>
		/// <param name="memberShowEmail">True if email is visible</param>
		/// <param name="phone">Phone</param>
		/// <param name="signature">Signature</param>
		public int Create(int memberUserID, string memberName, bool memberShowEmail,string phone,string signature)
		{
			// Create an instance of the Members Data Component
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();

			// Add the new Member and retrieve the new memberID
            memberID = members.Add(memberUserID, memberName, memberShowEmail,phone, signature);

			// Populate the object with the new values
			LoadFromID();

			// Return the newly created member
			return memberID;
		}

		/// <summary>
		/// Update the current Member
		/// </summary>
		public bool Update()
		{
			// Create an instance of the Members Data Component
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();

			// Update the Member information
			return members.Update(memberID, this.memberName, this.showEmail,this.phone, this.signature);
		}

		/// <summary>
		/// Delete a Member
		/// </summary>
		public bool Delete()
		{
			// Create an instance of the Members Data Component
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();

			// delete the Member
			bool result = members.Delete(memberID);

			// Reset the class properties
			ResetProperties();

			// Return the result of deleting the Member
			return result;
		}

		/// <summary>
		/// Return all forum members
		/// </summary>
		/// <returns>Dataset containing the entire Members table</returns>
		public static DataSet GetMembers()
		{
			// Retrieve the forum members from database
			TorleTia.WebModules.Forums.Data.Members members = new TorleTia.WebModules.Forums.Data.Members();
			// Static, so no loaded Member is needed.
			return members.GetMembers();
		}

		#endregion 

		#region Public properties
		
		public int ID
		{
			get { return memberID;}
		}

		public int UserID
		{
			get { return userID; }
		}

		public string MemberName
		{
			get { return memberName; }
			set { memberName = value; }
		}

		public string Email
		{
			get { return email; }
			set { email = value; }
		}

		public bool ShowEmail
		{
			get { return showEmail; }
			set { showEmail = value; }
		}

		public string Signature
		{
			get { return signature; }
			set { signature = value; }
		}

		/// <summary>
		/// Read-only. It comes from the stored row and is DateTime.MinValue before a load.
		/// </summary>
		public DateTime AddedDate
		{
			get { return addedDate; }
		}

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }
		#endregion 
	}
}
