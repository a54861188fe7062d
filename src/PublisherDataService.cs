/*
 * Loads publisher data JSON from PlayFab title data under a versioned key and returns a promise
 * that resolves with the parsed PublisherData or rejects.
 */
using RSG;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using UnityEngine;

public static class PublisherDataService
{
	private const string PUBLISHER_DATA_KEY = "PublisherData";

	public static Promise<PublisherData> GetPublisherData()
	{
		// For example, version 2 gives the key PublisherData2.
		var publisherDataKey = PUBLISHER_DATA_KEY + Config.publisherDataVersion;
		Promise<PublisherData> promise = new Promise<PublisherData>();
		var request = new GetTitleDataRequest()
		{
			Keys = new List<string>()
			{
				publisherDataKey
			}
		};

		PlayFabClientAPI.GetTitleData(request,
			(result) =>
			{
				try
				{
					// A missing key or malformed JSON throws here and becomes a rejection.
					PublisherData data = JsonUtility.FromJson<PublisherData>(result.Data[publisherDataKey]);
					promise.Resolve(data);
				}
				catch (System.Exception ex)
				{
					promise.Reject(ex);
				}
			},
			(error) => { promise.Reject(new System.Exception(error.ErrorMessage)); }
		);
		// Returned at once; it settles when PlayFab calls back.
		return promise;
	}
}
