using System;

/// <summary>
/// One promoted game: its name, image and store link.
/// </summary>
[Serializable]
public class TitleData
{
    public string name;
    public string imageURL;
    public string linkURL;
}
