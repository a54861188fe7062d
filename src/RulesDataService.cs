/*
 * Fetches the Rules entry from PlayFab title data as a promise of RulesData, resolved with the
 * parsed JSON or rejected with the parse exception or PlayFab's error message.
 */
using RSG;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using UnityEngine;

public class RulesDataService
{
    private const string RULES_DATA_KEY = "Rules";
    public static Promise<RulesData> GetRulesData()
    {
        Promise<RulesData> promise = new Promise<RulesData>();
        var request = new GetTitleDataRequest()
        {
            Keys = new List<string>() { RULES_DATA_KEY }
        };
        PlayFabClientAPI.GetTitleData(request,
            (result) =>
            {
                try
                {
                    // The key has no version suffix; a missing entry or invalid JSON throws and is
                    // caught below.
                    RulesData data = JsonUtility.FromJson<RulesData>(result.Data[RULES_DATA_KEY]);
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
