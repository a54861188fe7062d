/*
 * Exposes an Apply entry point with the same promise-returning shape as the other prize systems,
 * typed to a currency result.
 */
using RSG;
using UnityEngine;

public class OfferwallCreditsSystem {
    
    private const string APPLY_ERROR_MESSAGE  = "There's been an error trying to get player's offerwall credits!"; 

    // Apply the prize
    public static Promise<Currency> Apply() {
        
        Promise<Currency> promise = new Promise<Currency>();

        return promise;
    }
}
