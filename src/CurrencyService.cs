using System;
using System.Linq;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;

/// <summary>
/// Handles the player's virtual currencies on the playfab backend.
/// </summary>
public static class CurrencyService {

    public static Promise<Currency> GetCurrency(CurrencyCode currencyCode) {
        var promise = new Promise<Currency>();

        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), (result) => {
            promise.Resolve(CurrenciesFromPlayFabCurrencies(result.VirtualCurrency).First(currency => currency.code == currencyCode));
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    /// <summary>
    /// Resolves with the new balance.
    /// </summary>
    public static Promise<Currency> AddCurrency(CurrencyCode currencyCode, int amount) {
        var promise = new Promise<Currency>();

        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest {
            VirtualCurrency = currencyCode.ToString(),
            Amount = amount
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, (result) => {
            promise.Resolve(new Currency(currencyCode, result.Balance));
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    /// <summary>
    /// One currency per CurrencyCode in the enum's order, so coins come first; a code the
    /// backend doesn't list is 0.
    /// </summary>
    public static List<Currency> CurrenciesFromPlayFabCurrencies(Dictionary<string, int> playFabCurrencies) {
        return Enum.GetValues(typeof(CurrencyCode)).Cast<CurrencyCode>().Select(code => {
            int value = 0;
            if (playFabCurrencies != null) playFabCurrencies.TryGetValue(code.ToString(), out value);
            return new Currency(code, value);
        }).ToList();
    }
}
