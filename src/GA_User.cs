/*
 * Builds a user-profile event from optional demographic, device, install-attribution and account
 * values and queues it for submission. The three public NewUser overloads pass null for whatever
 * they don't take and all funnel into CreateNewUser. That method adds to a Hashtable only the
 * values actually supplied, keyed by the server field names looked up in
 * GA_ServerFieldTypes.Fields. If nothing was supplied, it logs a warning and queues nothing;
 * otherwise it hands the table to GA_Queue under the GA_User category.
 */
using System.Collections;


/*! \cond PRIVATE */ 
/// <summary>
/// Sends event to add a new user
/// </summary>
public class GA_User
{

	public GA_User()
	{
	}
	
	/// <summary>
	/// Sends only gender, birth year and friend count; every device, install and account field goes
	/// in as null, so none of them is added.
	/// </summary>
	public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count) {
		CreateNewUser(gender,birth_year,friend_count,
			null,null,
			null,null,null,null,null,
			null,null,null,null,null,null,null,null);
	}
	
	/// <summary>
	/// Install fields and facebookID are passed as null here, and android_adID goes into the last
	/// slot of CreateNewUser.
	/// </summary>
	public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count,
		string ios_id, string android_id, 
		string platform, string device, string os, string osVersion, string sdk,string android_adID) {
		CreateNewUser(gender,birth_year,friend_count,
			ios_id,android_id,
			platform,device,os,osVersion,sdk,
			null,null,null,null,null,null,
			null,android_adID);
	}
	
	public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count,
		string ios_id, string android_id, 
		string platform, string device, string os, string osVersion, string sdk,
		string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword,
		string facebookID,string android_adID) {
		CreateNewUser(gender,birth_year,friend_count,
			ios_id,android_id,
			platform,device,os,osVersion,sdk,
			installPublisher,installSite,installCampaign, installAdgroup, installAd, installKeyword,
			facebookID,android_adID);
	}
	
	/// <summary>
	/// Each present value becomes one Hashtable entry, so the event carries only the fields the
	/// caller actually knows.
	/// </summary>
	private void CreateNewUser(GA_User.Gender gender, int? birth_year, int? friend_count,
		string ios_id, string android_id,
		string platform, string device, string os, string osVersion, string sdk,
		string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword,
		string facebookID,string android_adID) {
		Hashtable levelData = new Hashtable();
		
		// Gender.Unknown matches neither branch and leaves the gender field out; the value is
		// stored as the char 'M' or 'F', not a string.
		if(gender == GA_User.Gender.Male) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender],'M');
		} else if(gender == GA_User.Gender.Female) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender],'F');
		}
		
		// A birth year of 0 counts as absent: null or 0 is skipped, while 1985 is stored as the
		// string "1985".
		if(birth_year.HasValue && birth_year.Value != 0) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year],birth_year.ToString());
		}
		
		// Unlike birth year, a friend count of 0 is still sent, as "0".
		if(friend_count.HasValue) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count],friend_count.ToString());
		}

		// String fields are checked only against null, so an empty string is still added.
		if(ios_id != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id],ios_id);
		}
		
		if(android_id != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id],android_id);
		}

		if(platform != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform],platform);
		}
		
		if(device != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device],device);
		}
		
		if(os != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os],os);
		}
		
		if(osVersion != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion],osVersion);
		}
		
		if(sdk != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk],sdk);
		}	

		if(installPublisher != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher],installPublisher);
		}
		
		if(installSite != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite],installSite);
		}
		
		if(installCampaign != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign],installCampaign);
		}
		
		if(installAdgroup != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup],installAdgroup);
		}
		
		if(installAd != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd],installAd);
		}
		
		if(installKeyword != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword],installKeyword);
		}	

		if(facebookID != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID],facebookID);
		}	
		
		if(android_adID != null) {
			levelData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID],android_adID);
		}	
		
		// For example, Unknown gender with every other argument null leaves the count at 0, so the
		// method warns and returns without queueing.
		if(levelData.Count == 0) {
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}
		
		GA_Queue.AddItem(levelData,GA_Submit.CategoryType.GA_User,false);		
	}

	/// <summary>
	/// Unknown is the enum's default value, so an unset Gender omits the gender field.
	/// </summary>
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}
/*! endcond */ 
