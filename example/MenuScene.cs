/*
 * Builds the main menu in code and answers the menu's typed lines. Build makes the language labels
 * and flags, then NetMan, whose four loaders share one download panel, slider, stats text and
 * error text. NetMan is left inactive, as are the garage cars, texture menus, developer stats and
 * device textures. The expected texture size comes from one HTTP fetch, kept in jpegSize once it
 * succeeds. Command changes saved preferences, device and platform flags, the cloud's regions and
 * rooms, and opens or closes objects by name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu (build index 0) as its scene file would hold it. NetMan waits inactive until
/// LanguageManager has set the texts; the garage cars, the texture browser, the developer panel,
/// the device textures and the material loader wait for the player's line that opens them.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// This stays zero until a fetch succeeds; once set, later Builds in the same process reuse it
    /// without fetching.
    /// </summary>
    static long jpegSize;

    public static void Build()
    {
        GameObject cam = Make("Main Camera", null);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Transform canvas = Make("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();

        // LanguageManager: its labels, the flags (icon named by code under a parent with an Outline).
        LanguageManager lm = Make("LanguageManager", null).AddComponent<LanguageManager>();
        // Each label's Text starts as its own key, and Label gives it a Language holding that same
        // key.
        lm.StartingObj = new[] { Label("PlayLabel", canvas, "Play"), Label("TrainingLabel", canvas, "Training"), Label("GarageLabel", canvas, "Garage") };
        lm.G = new Language[0];
        lm.L = Label("LanguageLabel", canvas, "Language");
        lm.txt_setiing = Label("SettingsLabel", canvas, "Settings");
        lm.txt_Region = Label("RegionLabel", canvas, "Region");
        // SelectedIcon follows this order, EN at index 0 to IT at 5; each entry is the empty child
        // named by the code.
        string[] codes = { "EN", "ES", "FR", "PR", "DU", "IT" };
        lm.SelectedIcon = new GameObject[codes.Length];
        for (int i = 0; i < codes.Length; i++)
        {
            GameObject flag = Make("Flag" + codes[i], canvas);
            flag.AddComponent<Image>();
            flag.AddComponent<Outline>();
            lm.SelectedIcon[i] = Make(codes[i], flag.transform);
        }
        // The connecting label is made inactive.
        lm.ConnectionSprite = Label("ConnectionSprite", canvas, "Connecting").gameObject;
        lm.ConnectionSprite.SetActive(false);
        Make("Dots", canvas).AddComponent<Text>().gameObject.AddComponent<AnimtedDots>();

        // NetMan: NetworkManager and TextureBuy wait disabled for imageDownloader.
        GameObject netMan = Make("NetMan", null);
        lm.NetMan = netMan;
        NetworkManager nm = netMan.AddComponent<NetworkManager>();
        nm.enabled = false;
        nm.CarTexturePrice = new int[45];
        for (int n = 1; n <= 45; n++)
            nm.CarTexturePrice[n - 1] = (n - 1) % 5 == 0 ? 0 : 500 * ((n - 1) % 5);
        nm.CarSelection = new[] { Make("CarLeft", canvas), Make("CarRight", canvas), Make("SelectCar", canvas) };
        nm.Notifications = new[] { Make("Notice", canvas).AddComponent<Text>(), Make("Popup", canvas).AddComponent<Text>() };
        nm.Notifications[0].gameObject.SetActive(false);
        nm.Notifications[1].gameObject.SetActive(false);
        // 0 is the default; DevloperStats walks 1 to 10 without the two unused places 6 and 7.
        nm.Regions = new[] { CloudRegionCode.eu, CloudRegionCode.eu, CloudRegionCode.us, CloudRegionCode.asia, CloudRegionCode.jp, CloudRegionCode.au,
            CloudRegionCode.none, CloudRegionCode.none, CloudRegionCode.usw, CloudRegionCode.sa, CloudRegionCode.cae };
        TextureBuy buy = netMan.AddComponent<TextureBuy>();
        buy.enabled = false;
        buy.TextureSplitArray = new string[0];

        GameObject panel = Make("DownloadPanel", canvas);
        Label("DownloadTitle", panel.transform, "Downloading textures");
        Slider slider = Make("DownloadSlider", panel.transform).AddComponent<Slider>();
        // maxValue is 45, one step per car texture.
        slider.maxValue = 45;
        Text stats = Make("Stats", panel.transform).AddComponent<Text>();
        panel.SetActive(false);
        GameObject error = Make("ErrorWindow", canvas);
        Text errorText = Label("DownLoadError", error.transform, "Download Error Occured").GetComponent<Text>();
        error.SetActive(false);

        // The download host's files are placeholders: the expected size is theirs.
        if (jpegSize == 0)
        {
            // The request blocks this thread, polling every millisecond until done. On an error
            // jpegSize stays 0, every expected size below is 0, and the next Build tries again.
            WWW www = new WWW("http://downloads.example/rocketleague/Textures/Car1.jpg");
            while (!www.isDone)
                System.Threading.Thread.Sleep(1);
            if (string.IsNullOrEmpty(www.error))
                jpegSize = www.size;
        }
        // Index 0 is unused so texture n reads sizes[n]; the same array goes to imageDownloader
        // and to CarTextureSize below.
        long[] sizes = new long[46];
        for (int n = 1; n <= 45; n++)
            sizes[n] = jpegSize;
        imageDownloader dl = netMan.AddComponent<imageDownloader>();
        dl.Slider = slider;
        dl.Panel = panel;
        dl.ErrormsgWindow = error;
        dl.Stats = stats;
        dl.DownLoadError = errorText;
        dl.TextureSize = sizes;

        // The material loader shares the download panel; the player's line enables it.
        AssignMaterial am = netMan.AddComponent<AssignMaterial>();
        am.enabled = false;
        am.CarMaterials = new Material[45];
        for (int n = 0; n < 45; n++)
            am.CarMaterials[n] = new Material("Car" + (n + 1));
        am.Slider = slider;
        am.Panel = panel;
        am.Stats = stats;
        am.DownLoadError = errorText;
        // NetMan goes inactive only after all four of its components are wired.
        netMan.SetActive(false);

        Make("CarTextureSize", null).AddComponent<CarTextureSize>().TextureSize = sizes;

        // The garage: car k is named "1" for k = 0, else k + 2, as MainMenuMaterialofcar.Load reads it.
        GameObject garage = Make("Garage", null);
        BoosterColors colors = garage.AddComponent<BoosterColors>();
        colors.Boostercolors = new Color[46];
        for (int n = 0; n < 46; n++)
            colors.Boostercolors[n] = new Color((n % 3) / 2f, (n % 5) / 4f, (n % 7) / 6f);
        GameObject loading = Make("CarLoading", canvas);
        loading.SetActive(false);
        for (int k = 0; k < 9; k++)
        {
            // k = 0, 1, 2 through 8 gives the names 1, 3, 4 through 10, so no car is named 2.
            GameObject car = Make(k == 0 ? "1" : (k + 2).ToString(), garage.transform);
            Make("Body", car.transform).AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material("Body"), new Material("Trim") };
            Make("Wheels", car.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material("Wheels");
            MainMenuMaterialofcar mc = car.AddComponent<MainMenuMaterialofcar>();
            mc.Panel = loading;
            mc.smallBoostParical = new[] { Make("SmallBoost", car.transform).AddComponent<ParticleSystem>() };
            mc.BigBosstparticle = new[] { Make("BigBoost", car.transform).AddComponent<ParticleSystem>() };
            car.SetActive(false);
        }

        // The texture browser: a menu per car with its five buttons (child 1 the lock).
        GameObject selected = Make("SelectedCar", canvas);
        SelectedCar sc = selected.AddComponent<SelectedCar>();
        sc.CarTextureMenus = new GameObject[9];
        for (int k = 0; k < 9; k++)
        {
            GameObject menu = Make("TextureMenu" + (k + 1), selected.transform);
            TextureButtonMenu tm = menu.AddComponent<TextureButtonMenu>();
            tm.Money = Make("Money", menu.transform).AddComponent<Text>();
            tm.Buttons = new GameObject[5];
            for (int b = 0; b < 5; b++)
            {
                // Buttons are named k * 5 + b + 1, from 1 to 5 for car 0 up to 41 to 45 for car 8,
                // the same numbers as the car textures. Image is made before Lock, so Image is
                // child 0.
                tm.Buttons[b] = Make((k * 5 + b + 1).ToString(), menu.transform);
                tm.Buttons[b].AddComponent<Image>();
                Make("Image", tm.Buttons[b].transform).AddComponent<Image>();
                Make("Lock", tm.Buttons[b].transform).AddComponent<Image>();
            }
            menu.SetActive(false);
            sc.CarTextureMenus[k] = menu;
        }
        selected.SetActive(false);

        GameObject dev = Make("DevloperStats", canvas);
        DevloperStats ds = dev.AddComponent<DevloperStats>();
        // The stats Text sits on the same object as DevloperStats; the ForceHost toggle is its
        // child.
        ds.Stats = dev.AddComponent<Text>();
        ds.UiFH = Make("ForceHost", dev.transform).AddComponent<Toggle>();
        dev.SetActive(false);

        QualitySwitch qs = Make("QualitySwitch", null).AddComponent<QualitySwitch>();
        qs.Highquality = Make("HighQuality", null);
        qs.Lowquality = Make("LowQuality", null);
        // Both quality objects start inactive.
        qs.Highquality.SetActive(false);
        qs.Lowquality.SetActive(false);

        GameObject control = Make("BoostButton", canvas);
        control.AddComponent<Image>().sprite = new Sprite("Boost");
        // The button shows the Boost sprite, and ButtonResizeSettings holds BoostDrag as its other
        // sprite.
        control.AddComponent<ButtonResizeSettings>().New_Sprite = new Sprite("BoostDrag");

        GameObject ping = Make("Ping", null);
        ping.AddComponent<PhotonView>();
        ping.AddComponent<Ping>();

        GameObject device = Make("DeviceTextures", null);
        MainMenu_CarTexture ct = device.AddComponent<MainMenu_CarTexture>();
        ct.CarTexture = new Texture[45];
        // CarTexture has 45 empty slots, and imgNum starts at 1.
        ct.imgNum = 1;
        device.SetActive(false);

        Make("EncryptionSample", null).AddComponent<ObvaTro.ScriptSample>();
    }

    /// <summary>
    /// The menu's own lines: login ID (a saved login), profile NAME,CAR,... (the saved profile, encrypted
    /// as PlayMan saves it), offline | online (the device), backend down | up,
    /// editor (the platform), open | close OBJECT (a button), loadmaterials (enables AssignMaterial),
    /// region CODE PLAYERS [ROOM COUNT]... (seeds the cloud), room NAME [PING]... (this client master of
    /// a room, with a remote player per ping), net (prints the connection), picker STATUS (how the
    /// player answers the saved-game picker, e.g. UserClosedUI).
    /// </summary>
    public static bool Command(string[] words)
    {
        // Returns false for an unknown first word, or for an open or close of a name Host.Find
        // does not return; Program reports either as an unknown line.
        switch (words[0])
        {
            case "login": PlayerPrefs.SetInt("ID", int.Parse(words[1])); break;
            // Only the second word is saved, so a typed profile must contain no spaces. It is
            // stored encrypted under GameData, where MatchScene decrypts it.
            case "profile": PlayerPrefs.SetString("GameData", ObvaTro.AesEncryptor.Encrypt(words[1])); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            // Any word other than down brings the backend up.
            case "backend": WebStandIn.Down = words[1] == "down"; break;
            // Sets both the platform and the editor flag.
            case "editor": Application.platform = RuntimePlatform.WindowsEditor; Application.isEditor = true; break;
            case "open":
            case "close":
                GameObject go = Host.Find(words[1]);
                if (go == null)
                    return false;
                go.SetActive(words[0] == "open");
                break;
            // The status name is matched case-insensitively.
            case "picker": GooglePlayGames.PlayGamesPlatform.SelectUIAnswer = (GooglePlayGames.BasicApi.SavedGame.SelectUIStatus)System.Enum.Parse(typeof(GooglePlayGames.BasicApi.SavedGame.SelectUIStatus), words[1], true); break;
            case "loadmaterials": Host.Find("NetMan").GetComponent<AssignMaterial>().enabled = true; break;
            case "region":
                // Words come in name-count pairs after the region code and player count. "region
                // eu 10 A 3 B 4" has seven words, giving (7 - 3) / 2 = 2 rooms; an odd trailing
                // name is dropped.
                var rooms = new (string, int)[(words.Length - 3) / 2];
                for (int i = 0; i < rooms.Length; i++)
                    rooms[i] = (words[3 + 2 * i], int.Parse(words[4 + 2 * i]));
                // Unlike picker, the region code is parsed case-sensitively.
                PhotonCloud.SeedRegion((CloudRegionCode)System.Enum.Parse(typeof(CloudRegionCode), words[1]), int.Parse(words[2]), rooms);
                break;
            case "room":
                // Joins with empty room and player properties under the name Me; each word after
                // the room name is a ping.
                PhotonCloud.JoinRoom(words[1], new ExitGames.Client.Photon.Hashtable(), "Me", new ExitGames.Client.Photon.Hashtable());
                // Player names start at Player2: "room R 40 60" adds Player2 with ping 40 and
                // Player3 with ping 60.
                for (int i = 2; i < words.Length; i++)
                    PhotonCloud.AddRemotePlayer("Player" + i, new ExitGames.Client.Photon.Hashtable { { "ping", int.Parse(words[i]) } });
                break;
            case "net":
                // Prints the connection, the player count and this client's ping; room name, room
                // ping and master status are added only when in a room.
                Debug.Log("connected " + PhotonNetwork.connected + ", players " + PhotonNetwork.countOfPlayers + ", my ping " + PhotonNetwork.player.customProperties["ping"]
                    + (PhotonNetwork.inRoom ? ", room " + PhotonNetwork.room.name + " ping " + PhotonNetwork.room.customProperties["ping"] + ", master " + PhotonNetwork.isMasterClient : ""));
                break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Makes a child holding a Text that shows the key and a Language with the same key. It returns
    /// the Language, so callers reach the Text or GameObject through it.
    /// </summary>
    static Language Label(string name, Transform parent, string key)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Text>().text = key;
        Language l = go.AddComponent<Language>();
        l.Key = key;
        return l;
    }

    static GameObject Make(string name, Transform parent)
    {
        // The parent does not keep the world position, and no position is set, so the object sits
        // at its parent's origin.
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }
}
