/*
 * Drives the menu scene from outside and checks its observable behaviour: texture download and
 * resume, language switching and persistence, owned textures fetched from a backend, garage car
 * texturing, region connection and ping, developer stats and tools, and settings controls. Each
 * test first seeds PlayerPrefs or the data folder. It then loads the scene, advances simulated
 * time with Host.Step or Host.Frame, and asserts on found objects, decrypted prefs and the
 * captured Output. Saved and Has share one naming scheme, Car<n>.jpg in Data, so a test can
 * pre-create files and later see which ones were written.
 */
using System.IO;
using System.Linq;
using ObvaTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The main menu's jobs (M1 to M9, M11, M12) through the scripts as the menu scene joins them.
/// </summary>
public class MenuTests : TestBase
{
    /// <summary>
    /// Marker contents for pre-created textures; a file that still holds exactly these bytes after
    /// the menu ran was skipped, not fetched again.
    /// </summary>
    static readonly byte[] Mark = { 1, 2, 3 };

    /// <summary>
    /// Tests that must inspect the first frame, or change state between frames, load the scene
    /// themselves instead of calling this.
    /// </summary>
    void Menu(float seconds)
    {
        SceneManager.LoadScene("menu");
        Host.Step(seconds);
    }

    // Texture files a former start left in the save folder.
    void Saved(int from, int to)
    {
        // The range is inclusive, so Saved(1, 45) writes Car1.jpg through Car45.jpg, the full set
        // the download tests count, and the menu then skips downloading.
        for (int n = from; n <= to; n++)
            File.WriteAllBytes(Path.Combine(Data, "Car" + n + ".jpg"), Mark);
    }

    bool Has(int n)
    {
        // Checks the same path Saved writes, so a test can tell which indices the menu wrote or
        // left alone.
        return File.Exists(Path.Combine(Data, "Car" + n + ".jpg"));
    }

    static T Get<T>(string name) where T : Component
    {
        return Host.Find(name).GetComponent<T>();
    }

    static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    static string Pref(string key)
    {
        // Prefs the menu writes hold AesEncryptor ciphertext, so assertions decrypt them; tests
        // that seed such prefs encrypt with AesEncryptor.Encrypt for the same reason.
        return AesEncryptor.Decrypt(PlayerPrefs.GetString(key));
    }

    [Fact]
    public void LanguageDefaultsToEnglishAndAFlagChangesIt()
    {
        Saved(1, 45);
        Menu(0.1f);
        // With no saved choice the language pref is written as plain EN, and the English flag is
        // enlarged to 1.1 and outlined; switching language resets that flag to scale 1 with the
        // outline off.
        Assert.Equal("EN", PlayerPrefs.GetString("SLanguageL"));
        Assert.Equal("Play", Text("PlayLabel"));
        Assert.True(Host.Find("EN").activeSelf);
        Assert.Equal(1.1f, Host.Find("FlagEN").transform.localScale.x);
        Assert.True(Get<Outline>("FlagEN").enabled);
        Assert.True(Host.Find("NetMan").activeSelf);

        Get<LanguageManager>("LanguageManager").SetLanguage("IT");
        Assert.Equal("Gioca", Text("PlayLabel"));
        Assert.Equal("Impostazioni", Text("SettingsLabel"));
        Assert.Equal("Connessione", Text("ConnectionSprite"));
        Assert.True(Host.Find("IT").activeSelf);
        Assert.False(Host.Find("EN").activeSelf);
        Assert.False(Get<Outline>("FlagEN").enabled);
        Assert.Equal(1f, Host.Find("FlagEN").transform.localScale.x);
    }

    [Fact]
    public void ChosenLanguageIsKeptOverARestart()
    {
        Saved(1, 45);
        Menu(0.1f);
        Get<LanguageManager>("LanguageManager").SetLanguage("DU");
        // Host.Reset followed by Game.Setup on the same Data folder acts as a restart, and the
        // test relies on the DU choice surviving it.
        Host.Reset();
        Game.Setup(Data);
        Menu(0.1f);
        Assert.Equal("Regio", Text("RegionLabel"));
        Assert.True(Host.Find("DU").activeSelf);
        Assert.False(Host.Find("EN").activeSelf);
    }

    [Fact]
    public void UnknownLanguageCodeKeepsTheWords()
    {
        Saved(1, 45);
        Menu(0.1f);
        // An unrecognised code leaves both the stored pref and the shown words unchanged, still
        // English.
        Get<LanguageManager>("LanguageManager").SetLanguage("XX");
        Assert.Equal("EN", PlayerPrefs.GetString("SLanguageL"));
        Assert.Equal("Garage", Text("GarageLabel"));
    }

    [Fact]
    public void FirstStartDownloadsEveryTextureThenHandsOver()
    {
        SceneManager.LoadScene("menu");
        // One frame after loading with no textures present, the download panel is up and Stats
        // reads 1/45.
        Host.Frame();
        Assert.True(Host.Find("DownloadPanel").activeSelf);
        Assert.Equal("1/45", Text("Stats"));
        Host.Step(3);
        Assert.Equal(45, Enumerable.Range(1, 45).Count(Has));
        // After the run Stats is expected to read 46/45, one past the 45 textures, while the
        // slider stops at 45; the downloader then turns itself off and NetworkManager and
        // TextureBuy on the same NetMan object are enabled.
        Assert.Equal("46/45", Text("Stats"));
        Assert.Equal(45f, Get<Slider>("DownloadSlider").value);
        Assert.False(Host.Find("DownloadPanel").activeSelf);
        Assert.True(Get<NetworkManager>("NetMan").enabled);
        Assert.True(Get<TextureBuy>("NetMan").enabled);
        Assert.False(Get<imageDownloader>("NetMan").enabled);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void SecondStartFetchesNothing()
    {
        Saved(1, 45);
        Menu(0.1f);
        Assert.True(Get<NetworkManager>("NetMan").enabled);
        Assert.Equal(Mark, File.ReadAllBytes(Path.Combine(Data, "Car9.jpg")));
        // With every file present, the saved index key is never written.
        Assert.False(PlayerPrefs.HasKey("ImageDowonload"));
    }

    [Fact]
    public void FilesAlreadyThereAreSkipped()
    {
        // Car1 to Car5 exist and keep the marker bytes, while Car6 onward are downloaded and so
        // differ from it.
        Saved(1, 5);
        Menu(3);
        Assert.Equal(Mark, File.ReadAllBytes(Path.Combine(Data, "Car5.jpg")));
        Assert.NotEqual(Mark, File.ReadAllBytes(Path.Combine(Data, "Car6.jpg")));
        Assert.True(Get<NetworkManager>("NetMan").enabled);
    }

    [Fact]
    public void RestartResumesAtTheSavedIndex()
    {
        // A saved index of 20 makes the download start there: Car19 and below are never fetched,
        // while Car20 through Car45 are.
        PlayerPrefs.SetInt("ImageDowonload", 20);
        Menu(3);
        Assert.False(Has(19));
        Assert.True(Has(20) && Has(45));
        Assert.True(Get<TextureBuy>("NetMan").enabled);
    }

    // Car45 is fetched whether the index passes it on from a file already there or was saved at it.
    [Theory]
    [InlineData(0)]
    [InlineData(45)]
    public void LastTextureIsFetched(int savedIndex)
    {
        // Car1 to Car44 already exist; with index 0 the downloader walks past them, and with index
        // 45 it starts at the last one.
        Saved(1, 44);
        PlayerPrefs.SetInt("ImageDowonload", savedIndex);
        Menu(1);
        Assert.True(Has(45));
        Assert.True(Get<NetworkManager>("NetMan").enabled);
    }

    [Fact]
    public void LostConnectionShowsTheErrorInTheLanguage()
    {
        PlayerPrefs.SetString("SLanguageL", "ES");
        SceneManager.LoadScene("menu");
        Host.Frame();
        Host.Frame();
        // Two frames let the download begin in Spanish before reachability drops; afterwards the
        // Spanish message shows, Car4 is never written, and NetworkManager stays off because the
        // hand-over never happened.
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Step(1);
        Assert.True(Host.Find("ErrorWindow").activeSelf);
        Assert.Equal("Comprueba tu conexión a internet..", Text("DownLoadError"));
        Assert.False(Has(4));
        Assert.False(Get<NetworkManager>("NetMan").enabled);
    }

    [Fact]
    public void NoConnectionAtStartWaitsForARetry()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Menu(0.5f);
        Assert.True(Host.Find("ErrorWindow").activeSelf);
        Assert.False(Has(1));

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // CheckForInterNet is the retry entry point; after it, two seconds are enough to finish
        // all 45 textures and close the error window.
        Get<imageDownloader>("NetMan").CheckForInterNet();
        Host.Step(2);
        Assert.False(Host.Find("ErrorWindow").activeSelf);
        Assert.True(Has(45));
        Assert.True(Get<NetworkManager>("NetMan").enabled);
    }

    [Fact]
    public void ShortDownloadShowsTheErrorAndKeepsTheIndex()
    {
        SceneManager.LoadScene("menu");
        // Raising entry 3 of TextureSize to 1 << 20 (1048576) makes that download count as short:
        // Car2 is saved, Car3 is not, and 3 is stored as the index for the next start.
        Get<imageDownloader>("NetMan").TextureSize[3] = 1 << 20;
        Host.Step(1);
        Assert.True(Has(2));
        Assert.False(Has(3));
        Assert.Equal(3, PlayerPrefs.GetInt("ImageDowonload"));
        Assert.True(Host.Find("ErrorWindow").activeSelf);
        Assert.Equal("Download error occurred", Text("DownLoadError"));
    }

    [Fact]
    public void OwnedTexturesComeFromTheBackendAndAPurchaseReloadsThem()
    {
        Saved(1, 45);
        // An ID pref is what lets the owned-texture request go out; without it nothing is asked,
        // as WithoutALoginOwnedTexturesAreNotAsked shows.
        PlayerPrefs.SetInt("ID", 5);
        Menu(0.5f);
        TextureBuy buy = Get<TextureBuy>("NetMan");
        // For a new Data folder the backend has no purchases, so the owned list splits into one
        // empty entry, yet default selections are still written, for example 1 for Car1 and 41 for
        // Car9.
        Assert.Equal(new[] { "" }, buy.TextureSplitArray);
        Assert.Equal("1", Pref("Car1LastSelectedMaterial"));
        Assert.Equal("41", Pref("Car9LastSelectedMaterial"));

        // Half a second after the purchase the owned list has reloaded to just 12, and the
        // encrypted TextureData pref holds the same text.
        buy.PurchaseTextue(12);
        Host.Step(0.5f);
        Assert.Equal(new[] { "12" }, buy.TextureSplitArray);
        Assert.Equal("12", Pref("TextureData"));
    }

    // The backend keeps what it recorded over a restart on the same data folder; a fresh folder is a
    // fresh backend.
    [Fact]
    public void PurchasesOutliveARestart()
    {
        // Three starts run on Data, a fresh subfolder, then Data again, buying 7, 8 and 9 in turn;
        // the fresh folder sees only 8, and the third run sees 7 from the first run plus 9, giving
        // 7,9.
        string[] folders = { Data, Path.Combine(Data, "fresh"), Data };
        string[] owned = new string[3];
        for (int i = 0; i < 3; i++)
        {
            Host.Reset();
            Game.Setup(folders[i]);
            PlayerPrefs.SetInt("ID", 5);
            Menu(3);
            Get<TextureBuy>("NetMan").PurchaseTextue(7 + i);
            Host.Step(0.5f);
            owned[i] = Pref("TextureData");
        }
        Assert.Equal(new[] { "7", "8", "7,9" }, owned);
    }

    [Fact]
    public void CachedOwnedListNeedsNoBackendAndKeepsTheChoice()
    {
        Saved(1, 45);
        PlayerPrefs.SetInt("ID", 6);
        PlayerPrefs.SetString("TextureData", AesEncryptor.Encrypt("2,3"));
        PlayerPrefs.SetString("Car1LastSelectedMaterial", AesEncryptor.Encrypt("3"));
        // With the backend down, the cached TextureData pref serves as the owned list and no error
        // popup appears; the saved Car1 choice 3 is kept, and Car2 gets 6.
        WebStandIn.Down = true;
        Menu(0.5f);
        Assert.Equal(new[] { "2", "3" }, Get<TextureBuy>("NetMan").TextureSplitArray);
        Assert.Equal("3", Pref("Car1LastSelectedMaterial"));
        Assert.Equal("6", Pref("Car2LastSelectedMaterial"));
        Assert.False(Host.Find("Popup").activeSelf);
    }

    [Fact]
    public void WithoutALoginOwnedTexturesAreNotAsked()
    {
        Saved(1, 45);
        Menu(0.5f);
        // No ID pref is set, so the menu logs Not Log in..!! and writes neither TextureData nor
        // any last-selected material.
        Assert.Contains("Not Log in..!!", Output);
        Assert.False(PlayerPrefs.HasKey("TextureData"));
        Assert.False(PlayerPrefs.HasKey("Car1LastSelectedMaterial"));
    }

    [Fact]
    public void BackendErrorNotifiesAndRetriesUntilItAnswers()
    {
        Saved(1, 45);
        PlayerPrefs.SetInt("ID", 7);
        // While the backend is down the popup shows a red error and no TextureData is stored; once
        // it answers, a retry within three seconds stores an empty owned list and hides the popup.
        WebStandIn.Down = true;
        Menu(0.5f);
        Text popup = Get<Text>("Popup");
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Check your Connection..Error While Loading Gamedata!", popup.text);
        Assert.Equal(Color.red, popup.color);
        Assert.False(PlayerPrefs.HasKey("TextureData"));

        WebStandIn.Down = false;
        Host.Step(3);
        Assert.Equal("", Pref("TextureData"));
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TextureBrowserStepsWithinTheProfilesCar()
    {
        Saved(1, 45);
        PlayerPrefs.SetInt("ID", 8);
        PlayerPrefs.SetString("TextureData", AesEncryptor.Encrypt("7"));
        // The GameData text and owned texture 7 decide what the browser shows; the test expects
        // TextureMenu2 rather than TextureMenu1, starting at texture 6.
        PlayerPrefs.SetString("GameData", AesEncryptor.Encrypt("Nobbie,1,0,0,0,0,0,0,0"));
        Menu(0.5f);
        Host.Find("SelectedCar").SetActive(true);
        Assert.True(Host.Find("TextureMenu2").activeSelf);
        Assert.False(Host.Find("TextureMenu1").activeSelf);
        Assert.True(Host.Find("TextureMenu2/6").activeSelf);
        Assert.False(Host.Find("6/Lock").activeSelf);
        Assert.Equal("", Text("TextureMenu2/Money"));
        Assert.False(Host.Find("CarLeft").activeSelf);

        TextureButtonMenu menu = Get<TextureButtonMenu>("TextureMenu2");
        // Stepping forward from 6 reaches 7, owned and so unlocked with no price, then 8, locked
        // and priced $ 1000; four steps back from 8 end at 6, so num does not go below 6 for this
        // car.
        menu.ChangeCarTexture(true);
        Assert.False(Host.Find("TextureMenu2/6").activeSelf);
        Assert.False(Host.Find("7/Lock").activeSelf);
        Assert.Equal("", Text("TextureMenu2/Money"));
        menu.ChangeCarTexture(true);
        Assert.True(Host.Find("8/Lock").activeSelf);
        Assert.Equal("$ 1000", Text("TextureMenu2/Money"));
        for (int i = 0; i < 4; i++)
            menu.ChangeCarTexture(false);
        Assert.Equal(6, menu.num);
    }

    [Fact]
    public void GarageCarWearsItsLastTexture()
    {
        Saved(1, 45);
        // Car2's saved choice 8 is applied to the garage object named 3: both body materials and
        // the wheels share one texture, MaterialSelect becomes 8, and the small boost takes
        // BoosterColors entry 8.
        PlayerPrefs.SetString("Car2LastSelectedMaterial", AesEncryptor.Encrypt("8"));
        Menu(0.5f);
        GameObject car = Host.Find("Garage/3");
        car.SetActive(true);
        Host.Step(0.2f);
        Material[] body = Get<MeshRenderer>("3/Body").sharedMaterials;
        Assert.NotNull(body[0].mainTexture);
        Assert.Same(body[0].mainTexture, body[1].mainTexture);
        Assert.Same(body[0].mainTexture, Get<MeshRenderer>("3/Wheels").sharedMaterial.mainTexture);
        Assert.Equal(8, NetworkManager.Instance.MaterialSelect);
        Assert.Equal(Get<BoosterColors>("Garage").Boostercolors[8], Get<ParticleSystem>("3/SmallBoost").startColor);
        Assert.False(Host.Find("CarLoading").activeSelf);

        MainMenuMaterialofcar mc = car.GetComponent<MainMenuMaterialofcar>();
        // BoostPress swaps the small boost for the big one and BoostUp swaps them back;
        // TextureToPhotonplayer then publishes the selection 8 as text on the local Photon player.
        mc.BoostPress();
        Assert.True(Get<ParticleSystem>("3/BigBoost").isPlaying);
        Assert.False(Get<ParticleSystem>("3/SmallBoost").isPlaying);
        mc.BoostUp();
        Assert.False(Get<ParticleSystem>("3/BigBoost").isPlaying);
        Assert.True(Get<ParticleSystem>("3/SmallBoost").isPlaying);
        mc.TextureToPhotonplayer();
        Assert.Equal("8", PhotonNetwork.player.SelectedTextureOfTheCar);
    }

    [Fact]
    public void MaterialLoaderFillsEveryMaterialThenRuns()
    {
        Saved(1, 45);
        Menu(0.2f);
        Host.Find("DownloadPanel").SetActive(true);
        // Enabling AssignMaterial with the panel shown fills every car material's texture within
        // two seconds, leaves Stats at 45/45, logs Imgnumber with 46, and hides the panel.
        Get<AssignMaterial>("NetMan").enabled = true;
        Host.Step(2);
        AssignMaterial am = Get<AssignMaterial>("NetMan");
        Assert.All(am.CarMaterials, m => Assert.NotNull(m.mainTexture));
        Assert.Equal("45/45", Text("Stats"));
        Assert.Contains("Imgnumber\t46", Output);
        Assert.False(Host.Find("DownloadPanel").activeSelf);
    }

    [Fact]
    public void DeviceTexturesLoadInOrderFromImgNum()
    {
        // Files test1, test2 and test4 hold the same bytes; the test expects slot 1 loaded with
        // width 64, slots 2 and 3 empty, and imgNum equal to 3, the index of the first missing
        // file.
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, 0, 0, 0, 0, 0, 0, 0, 64, 0, 0, 0, 32 };
        File.WriteAllBytes(Path.Combine(Data, "test1.png"), png);
        File.WriteAllBytes(Path.Combine(Data, "test2.png"), png);
        File.WriteAllBytes(Path.Combine(Data, "test4.png"), png);
        Saved(1, 45);
        Menu(0.1f);
        Host.Find("DeviceTextures").SetActive(true);
        MainMenu_CarTexture ct = Get<MainMenu_CarTexture>("DeviceTextures");
        Assert.Equal(64, ct.CarTexture[1].width);
        Assert.Null(ct.CarTexture[2]);
        Assert.Null(ct.CarTexture[3]);
        Assert.Equal(3, ct.imgNum);
    }

    [Fact]
    public void MenuConnectsToTheSavedRegionAndPublishesPing()
    {
        Saved(1, 45);
        // Region pref 3 is expected to pick asia, seeded with 30 players; once connected, the
        // player count reads 31 and the local ping property is 50.
        PhotonCloud.SeedRegion(CloudRegionCode.asia, 30);
        PlayerPrefs.SetInt("Region", 3);
        Menu(1.5f);
        Assert.True(PhotonNetwork.connected);
        Assert.Equal(31, PhotonNetwork.countOfPlayers);
        Assert.Equal(50, PhotonNetwork.player.customProperties["ping"]);

        PhotonCloud.JoinRoom("Fun", new Hashtable(), "Me", new Hashtable());
        PhotonCloud.AddRemotePlayer("Bob", new Hashtable { { "ping", 71 } });
        Host.Step(1);
        // Joining a room with a remote player whose ping is 71 must set the room's ping property
        // to 60 within one second.
        Assert.Equal(60, PhotonNetwork.room.customProperties["ping"]);
    }

    [Fact]
    public void DeveloperStatsShowTheRegionAndSumThemAll()
    {
        Saved(1, 45);
        Application.platform = RuntimePlatform.WindowsEditor;
        // eu is seeded with 10 players and rooms of 3 and 2, and cae with 20 players and one room
        // of 4; the panel shows eu's figures, while Getalldata logs sums over both regions: 10 +
        // 20 = 30 players, 3 + 2 + 4 = 9 in rooms, and 3 rooms.
        PhotonCloud.SeedRegion(CloudRegionCode.eu, 10, ("Fun room", 3), ("Quick 12", 2));
        PhotonCloud.SeedRegion(CloudRegionCode.cae, 20, ("Cup", 4));
        Menu(1);
        Host.Find("DevloperStats").SetActive(true);
        Host.Step(1.1f);
        Assert.Equal("Total Players Online :10\nPlayers In Room: 5\nTotal Room: 2", Text("DevloperStats"));

        Get<DevloperStats>("DevloperStats").Getalldata();
        Host.Step(20);
        Assert.Contains("TOTAL PLAYERS :: 30", Output);
        Assert.Contains("TOTAL PLAYERS in room :: 9", Output);
        Assert.Contains("TOTAL room:: 3", Output);
    }

    [Fact]
    public void DeveloperToolsForceHostLogRoomsAndTurnLevels()
    {
        Saved(1, 45);
        Application.platform = RuntimePlatform.WindowsEditor;
        PhotonCloud.SeedRegion(CloudRegionCode.eu, 10, ("Fun room", 3), ("Quick 12", 2));
        Menu(1);
        PhotonCloud.JoinRoom("Mine", new Hashtable(), "Me", new Hashtable());
        PhotonCloud.AddRemotePlayer("Bob", new Hashtable { { "ping", 40 } });
        // The remote player is made master; ForceHost plus DevEnable must move master status to
        // the local client within 1.1 seconds.
        PhotonCloud.MasterId = 2;
        GameObject dev = Host.Find("DevloperStats");
        dev.SetActive(true);
        Get<Toggle>("ForceHost").isOn = true;
        DevloperStats ds = dev.GetComponent<DevloperStats>();
        ds.DevEnable();
        Host.Step(1.1f);
        Assert.True(PhotonNetwork.isMasterClient);

        // saveall writes a single roomLog_ file under Application.dataPath; it splits the two
        // seeded rooms into one quickplay and one custom, and reports the custom share as 66.66.
        Application.dataPath = Data;
        ds.saveall();
        string log = File.ReadAllText(Directory.GetFiles(Data, "roomLog_*.txt").Single());
        Assert.Contains("Quickplay:1\r\nCustom Play:1", log);
        Assert.Contains("Custom Play %:66.66", log);

        // playerdatalog derives GOALS and MONEY from LEVEL: level 20 gives 1840 goals and 920000
        // money, and level 5 gives 120 goals.
        ds.LEVEL = 20;
        ds.playerdatalog();
        Assert.Equal(1840, ds.GOALS);
        Assert.Equal(920000, ds.MONEY);
        ds.LEVEL = 5;
        ds.playerdatalog();
        Assert.Equal(120, ds.GOALS);
    }

    [Fact]
    public void SettingsPickQualityClampTheControlAndCycleTheDots()
    {
        // Graphics pref 0 shows the low-quality marker and hides the high-quality one.
        PlayerPrefs.SetInt("Graphics", 0);
        Saved(1, 45);
        Menu(0.05f);
        Assert.True(Host.Find("LowQuality").activeSelf);
        Assert.False(Host.Find("HighQuality").activeSelf);

        ButtonResizeSettings b = Get<ButtonResizeSettings>("BoostButton");
        b.transform.localPosition = new Vector3(700, -300, 5);
        // CheckPostion clamps the boost button: 700 on x becomes 550, -300 on y becomes -269, and
        // z is reset to 0.
        b.CheckPostion();
        Assert.Equal(new Vector3(550, -269, 0), b.transform.localPosition);
        // NotSavedGame reports Clicked as 2; after SavedName it still returns 2 even with Clicked
        // set to 0.
        b.Clicked = 2;
        Assert.Equal(2, b.NotSavedGame());
        b.SavedName();
        b.Clicked = 0;
        Assert.Equal(2, b.NotSavedGame());
        // Drag swaps the button sprite to BoostDrag and then back to Boost.
        b.Drag(true);
        Assert.Equal("BoostDrag", Get<Image>("BoostButton").sprite.name);
        b.Drag(false);
        Assert.Equal("Boost", Get<Image>("BoostButton").sprite.name);

        string seen = "";
        // Records each change of the Dots text over 30 frames, skipping repeats, to check the
        // cycle of one, two and three dots, then empty, then one again.
        for (int i = 0; i < 30; i++)
        {
            Host.Frame();
            if (!seen.EndsWith("|" + Text("Dots")))
                seen += "|" + Text("Dots");
        }
        Assert.Contains("|.|..|...||.", seen);
    }

    [Fact]
    public void EncryptionSampleLogsTheTextBothWays()
    {
        Saved(1, 45);
        Menu(0.05f);
        // The expected ciphertext comes from the same AesEncryptor.Encrypt, so the check only
        // needs Encrypt to give the same output for the same input.
        Assert.Contains("encText = " + AesEncryptor.Encrypt("I love you... "), Output);
        Assert.Contains("decText = I love you... ", Output);
    }
}
