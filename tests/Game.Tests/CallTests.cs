/*
 * Signs in to the host's main scene once per test class and checks calls that no screen makes, on
 * their return values and on the console trace of server calls. SignedInScene builds the scene
 * from config.json, sends console output into a buffer, runs five seconds of frames so sign-in can
 * finish, and exposes the GameController's game. Settle pumps frames until a promise resolves or
 * rejects. Each CallTests instance reads only the text printed after it was built. Both test
 * classes sit in the "engine" collection, so xUnit does not run them in parallel over the shared
 * frame loop and scene lookups.
 */
using System;
using System.IO;
using DG.Tweening;
using RSG;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's main scene run in this process and signed in, for the calls no screen makes.
/// </summary>
public class SignedInScene : IDisposable
{
    /// <summary>
    /// Holds everything printed since the fixture was built; it is never cleared, so tests slice it
    /// instead.
    /// </summary>
    public readonly StringWriter output = new StringWriter();
    public readonly Game game;
    readonly GameObject root;

    public SignedInScene()
    {
        // The redirect comes before the scene is built, so lines printed during sign-in are
        // captured too; it is process-wide and Dispose does not undo it.
        Console.SetOut(output);
        root = MainScene.Build(JsonUtility.FromJson<ConfigData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"))));
        // Components wake only when the root is activated; the five seconds of frames that follow
        // give sign-in time to finish before the game is read.
        root.SetActive(true);
        EngineHost.Run(5);
        // Reads the game of the first GameController found, so the scene must hold one with its
        // game already set.
        game = UnityEngine.Object.FindObjectOfType<GameController>().game;
    }

    public void Dispose()
    {
        // Unity destroys objects at the end of a frame, so the extra frame makes the teardown take
        // effect before the next fixture builds a scene.
        UnityEngine.Object.Destroy(root);
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs frames until the promise settles; the exception when it rejects.
    /// </summary>
    public Exception Settle(Promise promise)
    {
        Exception error = null;
        bool settled = false;
        // Catch is chained after Then, so it also receives the original promise's rejection;
        // either branch marks the promise settled.
        promise.Then(() => settled = true).Catch(e => { error = e; settled = true; });
        // The 90-frame cap makes a promise that never settles fail the assertion rather than hang
        // the run.
        for (int frame = 0; frame < 90 && !settled; frame++) EngineHost.Frame();
        Assert.True(settled);
        return error;
    }

    public T Settle<T>(Promise<T> promise)
    {
        T value = default(T);
        // Reuses the non-generic Settle by chaining a Then that stores the result. A rejection
        // fails the test here, so a check that expects a rejection passes a value-less promise
        // instead, such as item.Then(x => { }).
        Exception error = Settle(promise.Then(result => { value = result; }));
        Assert.Null(error);
        return value;
    }
}

/// <summary>
/// Issue 7: calls the game offers that none of its screens makes yet.
/// </summary>
[Collection("engine")]
public class CallTests : IClassFixture<SignedInScene>
{
    readonly SignedInScene scene;
    /// <summary>
    /// xUnit builds a new CallTests for each test, so this length marks where that test's output
    /// begins.
    /// </summary>
    readonly int printed;

    public CallTests(SignedInScene scene)
    {
        this.scene = scene;
        printed = scene.output.ToString().Length;
    }

    string Printed => scene.output.ToString().Substring(printed);

    [Fact]
    public void FacebookLoginPrizeIsBoughtAtZeroConsumedAndItsCoinsAdded()
    {
        int coins = scene.game.player.coins.value;
        CatalogPrize prize = scene.game.catalog.GetPrizeByID("FacebookConnect");

        Assert.Null(scene.Settle(FacebookLoginPrizeSystem.Apply(scene.game.player, prize)));

        // After requires the zero-price purchase line, and ConsumeItem must follow it, so the
        // prize is both bought and consumed.
        Assert.Contains("playfab ConsumeItem", Printed.After("playfab PurchaseItem FacebookConnect CO 0 -> ok"));
        Assert.Equal(coins + 200, scene.game.player.coins.value);

        // A prize the server no longer sells: the claim rejects and adds nothing.
        var withdrawn = new CatalogPrize(ItemType.Prize, "FacebookConnectLaunch", prize.displayName, prize.description, 500);
        // The prize is built locally with an id the server does not sell, so Apply rejects and the
        // balance stays at the earlier total.
        Assert.NotNull(scene.Settle(FacebookLoginPrizeSystem.Apply(scene.game.player, withdrawn)));
        Assert.Equal(coins + 200, scene.game.player.coins.value);
    }

    [Fact]
    public void CheckpointsPrizeAddsTheCoinsOnTheServerAndGivesTheNewBalance()
    {
        // The balance is read from the server, because Apply answers with the server's currency
        // rather than the player's local count.
        int before = scene.Settle(CurrencyService.GetCurrency(CurrencyCode.CO)).value;

        Currency balance = scene.Settle(CheckpointsReachedPrizeSystem.Apply(30));

        Assert.Equal(before + 30, balance.value);
    }

    [Fact]
    public void NoAdsIsSavedAndReadBack()
    {
        var playerData = new PlayerData();

        PlayerData readBack = scene.Settle(IAPNoAdsSystem.Apply(playerData));

        Assert.True(readBack.noAds);
        // Apply resolves with a PlayerData read back from the server, not with the object it was
        // given.
        Assert.NotSame(playerData, readBack);
    }

    [Fact]
    public void CatalogItemPlayerDataAndAccountCalls()
    {
        Assert.Equal(1500, scene.Settle(CatalogService.GetCatalogItem("Tiger")).price.value);
        // An unknown id rejects.
        Assert.NotNull(scene.Settle(CatalogService.GetCatalogItem("Hovercraft").Then(item => { })));
        scene.Settle(PlayerDataService.GetPlayerData());

        // A Facebook account made now holds no data yet.
        Assert.Null(scene.Settle(LoginService.PlayFabLoginWithFacebook()));
        // Right after the Facebook login, reading player data rejects, because the new account
        // holds none.
        Assert.NotNull(scene.Settle(PlayerDataService.GetPlayerData().Then(data => { })));
        Assert.Null(scene.Settle(LoginService.UpdatePlayerName("Sam Rivera")));
        Assert.Null(scene.Settle(LoginService.LinkFacebookAccount(scene.game.player.user)));
        Assert.Contains("playfab LinkFacebookAccount", Printed);
        // The display name read back is only the first word of the full name set above.
        Assert.Equal("Sam", scene.Settle(UserService.GetUser(null)).DisplayName);

        // Logs in with the custom ID again, so the shared fixture is no longer on the new Facebook
        // account.
        Assert.Null(scene.Settle(LoginService.PlayFabLoginWithCustomID()));
    }

    [Fact]
    public void CameraMovesToThePoseThenCallsBackAndTheStaticViewIsRestoredOnLeaving()
    {
        CameraController cameraController = CameraController.Instance;
        Camera camera = cameraController.GetComponentInChildren<Camera>();
        float orbitFieldOfView = camera.fieldOfView;
        float startX = cameraController.transform.position.x;
        bool called = false;

        // A one-second tween to the pose. Halfway through, the callback has not fired and x lies
        // strictly between the start plus 0.1 and 9.9; after 1.1 seconds it has fired and the
        // camera sits at the pose.
        cameraController.MoveTo(new CameraMovement(new Pose(new Vector3(10, 5, 0), new Vector3(0, 90, 0)), 1, Ease.InOutQuart, () => called = true));
        EngineHost.Run(0.5f);
        Assert.False(called);
        Assert.InRange(cameraController.transform.position.x, startX + 0.1f, 9.9f);
        EngineHost.Run(0.6f);
        Assert.True(called);
        Assert.True(Vector3.Distance(new Vector3(10, 5, 0), cameraController.transform.position) < 0.01f);
        Assert.Equal(90, cameraController.transform.eulerAngles.y, 2);
        // The move leaves a field of view of 40, which ToOrbitState must undo.
        Assert.Equal(40, camera.fieldOfView);

        // The static state sets the pose at once, with no frames run.
        cameraController.ToStaticState(new Pose(new Vector3(1, 2, 3), Vector3.zero));
        Assert.Equal(new Vector3(1, 2, 3), cameraController.transform.position);
        cameraController.ToOrbitState(UnityEngine.Object.FindObjectOfType<LevelController>().vehiclesController.CurrentVehicle.transform);
        Assert.Equal(orbitFieldOfView, camera.fieldOfView);
    }

    [Fact]
    public void FollowingAgainAfterTheWallClipPulledTheCameraInGoesBackToTheFullDistance()
    {
        CameraController cameraController = CameraController.Instance;
        Transform camera = cameraController.GetComponentInChildren<Camera>().transform;
        Transform vehicle = UnityEngine.Object.FindObjectOfType<LevelController>().vehiclesController.CurrentVehicle.transform;
        // A single frame in follow state gives the full follow distance, expected to be 6.
        cameraController.ToFollowState(vehicle);
        EngineHost.Frame();
        float distance = camera.localPosition.magnitude;

        // Where the wall-clip logic leaves the camera while a wall stands behind the car.
        camera.localPosition = -Vector3.forward;
        cameraController.ToFollowState(vehicle);
        // After one second of following again, the distance must be back to the full 6.
        EngineHost.Run(1);

        Assert.Equal(6f, distance, 3);
        Assert.Equal(distance, camera.localPosition.magnitude, 3);
        // Returns to orbit so later tests in the class start from the default camera state.
        cameraController.ToOrbitState(vehicle);
    }

    [Fact]
    public void BannerHidesAndRestoringPurchasesSaysItIsNotAvailableHere()
    {
        Singleton<AdSystem>.Instance.HideBanner();
        Singleton<IAPSystem>.Instance.RestorePurchases();

        Assert.Contains("ad banner hide", Printed);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", Printed);
    }

    /// <summary>
    /// The coin market's paid branch (issue 4), which only a test may reach: the store stand-in
    /// answers unpaid otherwise.
    /// </summary>
    [Fact]
    public void APaidCoinPackIsBoughtConsumedAndTheServersBalanceShown()
    {
        var gameController = UnityEngine.Object.FindObjectOfType<GameController>();
        int before = scene.Settle(CurrencyService.GetCurrency(CurrencyCode.CO)).value;
        gameController.ToIAPMarketState();

        UnityEngine.Purchasing.UnityPurchasing.ApproveNextPurchaseForTest();
        Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.Purchasing.IAPButton>(), button => button.productId == "CoinPackSmall")
            .GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        EngineHost.Run(1);

        // The expected order is a zero-price purchase, then a consume, then an inventory read for
        // the new balance.
        Assert.Contains("playfab GetUserInventory", Printed.After("playfab PurchaseItem CoinPackSmall CO 0 -> ok").After("playfab ConsumeItem"));
        Assert.Equal(before + 1000, scene.game.player.coins.value);
        Assert.Equal("Yes!", UnityEngine.Object.FindObjectOfType<PopUpPanelController>().GetComponentInChildren<UnityEngine.UI.Text>().text);
        // Leaves the market for the title so the shared scene is back where the other tests expect
        // it.
        gameController.ToTitleState();
    }

    [Fact]
    public void PoolPopsAFreeObjectGrowsWhenNoneIsFreeAndAFinishedEffectIsFreeAgain()
    {
        var prefab = new GameObject("effect");
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<ParticleSystemAutoDisableBehaviour>();
        // The prefab is inactive, so pooled copies start inactive, and an inactive copy counts as
        // free.
        prefab.SetActive(false);
        // Makes a pool with one object to start.
        var pool = new GameObjectPool("effects", prefab, 1, null);

        GameObject first = pool.PopObject();
        // Popping does not activate the object, so the same free object comes back twice.
        Assert.Same(first, pool.PopObject());
        first.SetActive(true);
        first.GetComponent<ParticleSystem>().Play();
        // The only object is now active, so the pool grows; the new object shares the first one's
        // parent.
        GameObject second = pool.PopObject();
        Assert.NotSame(first, second);
        Assert.Equal(2, second.transform.parent.childCount);

        // After 1.5 seconds the effect has finished and the auto-disable behaviour has deactivated
        // it, so it is free again and is popped before the newer one.
        EngineHost.Run(1.5f);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.PopObject());
    }
}
