/*
 * Serializable publisher information: a company name, store, social and mail links, and data for
 * three panels, each created empty.
 */
using System.Collections.Generic;

using System;

[Serializable]
public class PublisherData
{
    public string 						company;
    public string 						googlePlayURL;
    public string 						facebookURL;
	public string 						mailUsURL;
	public List<TitleData> 				moreGamesPanelData = new List<TitleData>();
	public CrossPromoPanelData			crossPromoPanelData = new CrossPromoPanelData();
	public RateUsPanelData				rateUsPanelData = new RateUsPanelData();
}
