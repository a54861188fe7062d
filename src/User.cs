/*
 * Serializable profile holding a PlayFab id, display name, avatar link, location, Facebook id and
 * full name.
 */
using System;
using UnityEngine;

[Serializable]
public class User
{
	public string playFabID;
	public string displayName;
	public string avatarURL;
	public Location location;
	public string facebookID;
    public string fullName;

	public User() { }

	public User(string playFabID, string displayName)
	{
		this.playFabID = playFabID;
		this.displayName = displayName;
	}

	public bool HasFacebookID { get { return !string.IsNullOrEmpty(this.facebookID); } }

	public string DisplayName
	{
		get
		{
			if (string.IsNullOrEmpty(this.displayName))
			{
				// With no display name, falls back to the first five characters of playFabID. A
				// null id, or one shorter than five characters, throws here.
				return this.playFabID.Substring(0, 5);
			}
			int phraseSeparatorIndex = this.displayName.IndexOf(" ");
			// Keeps only the first word, so "Red Fox" becomes "Red". A name that starts with a
			// space is returned whole, because its index is 0.
			return (phraseSeparatorIndex > 0) ? this.displayName.Substring(0, phraseSeparatorIndex): this.displayName;
		}
	}

	public void SetAvatarURL(string avatarURL)
	{
		this.avatarURL = avatarURL;
	}

	public void SetLocation(Location location)
	{
		this.location = location;
	}

	public void SetFacebookID(string facebookID)
	{
		this.facebookID = facebookID;
	}

    public void SetFullName(string fullName)
    {
        this.fullName = fullName;
    }
}
