/*
 * Makes sure the car images Car1.jpg to Car45.jpg exist in persistentDataPath before enabling the
 * NetworkManager and TextureBuy components on this object. Missing images are fetched one at a
 * time by chained Load coroutines, which update a slider and counter text. The next index is saved
 * in PlayerPrefs under "ImageDowonload" so a restart can resume. Every successful path ends in the
 * same hand-off: it hides the panel, enables the two components and disables this one. On any
 * failure, Load shows ErrormsgWindow with a localized message and stops, and nothing in this class
 * restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class imageDownloader : MonoBehaviour {

    public static imageDownloader Instance
    {
        get;
        set;
    }

    private int imgNum =0;
    public Slider Slider;
    public GameObject Panel;
    public GameObject ErrormsgWindow;
    public Text Stats;
    public Text DownLoadError;


    private bool Connection;

    public long[] TextureSize;

    void Awake()
    {
        // Stops the screen from sleeping while the images load.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Inside a Photon room, the file check and the downloads are skipped.
        if (PhotonNetwork.inRoom)
        {
            Run();
        }
        else
        {
            // Passes only when exactly 45 .jpg files of any name exist; 44 or 46 both lead to the
            // download path.
            if (FileCheck())
            {
                Run();
            }
            else
            {
                CheckForInterNet();
            }
        }
    }

    public void CheckForInterNet()
    {
        Connection = ChkInternet();
        if (Connection)
        {
            ErrorMsg(false);
            // A value of 0 means the key was never written, so it maps to 1 because the images
            // start at Car1.
            imgNum = PlayerPrefs.GetInt("ImageDowonload");
            if (imgNum == 0)
            {
                imgNum = 1;
            }
            // A saved index past 45 (Car45 fetched) is treated as already complete.
            if (imgNum <= 45)
            {
                // Shows the index about to be fetched over the slider maximum, for example "12/"
                // followed by maxValue.
                Stats.text = "" + imgNum + "/" + Slider.maxValue;
                Slider.value = imgNum;
                Panel.SetActive(true);
                StartCoroutine(Load());
            }
            else
            {
                Panel.SetActive(false);
                GetComponent<NetworkManager>().enabled = true;
                GetComponent<TextureBuy>().enabled = true;
                enabled = false;
            }
        }
        else
        {
            ErrorMsg(true);
        }
    }

    IEnumerator Load()
    {
        // Reachability is checked again on each step, because every image runs in a fresh
        // coroutine.
        Connection = ChkInternet();
        if (Connection)
        {
            ErrorMsg(false);
            // An existing file is accepted without a size check. The index moves on and is saved,
            // and the counter is shown in green.
            if (File.Exists(Application.persistentDataPath + "/Car" + imgNum + ".jpg"))
            {
                imgNum += 1;
                Stats.text = "<color=#33ff33>"+imgNum+ "</color>"+"/" + Slider.maxValue;
                Slider.value = imgNum;
                PlayerPrefs.SetInt("ImageDowonload", imgNum);
                if (imgNum > 45)
                {
                    Panel.SetActive(false);
                    GetComponent<NetworkManager>().enabled = true;
                    GetComponent<TextureBuy>().enabled = true;
                    enabled = false;
                }
                else
                {
                    // The next image runs in a new coroutine, and this one ends.
                    StartCoroutine(Load());
                }
            }
            else
            {
                var www = new WWW("http://downloads.example/rocketleague/Textures/Car" + imgNum + ".jpg");
                yield return www;
                // TextureSize is indexed by imgNum from 1 to 45, so it needs at least 46 entries.
                // A response smaller than the expected size is treated as a failure and is not
                // written.
                if (www.size >= TextureSize[imgNum])
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // The file is written before the isDone check, and the saved index only
                        // advances after that check.
                        File.WriteAllBytes(Application.persistentDataPath + "/Car" + imgNum + ".jpg", www.bytes);
                        if (www.isDone)
                        {
                            // The slider and imgNum move together, so a restart resumes at the
                            // next image.
                            Slider.value++;
                            imgNum++;
                            Stats.text = "" + imgNum + "/" + Slider.maxValue;
                            PlayerPrefs.SetInt("ImageDowonload", imgNum);
                            www.Dispose();
                            System.GC.Collect();
                            if (imgNum > 45)
                            {
                                Panel.SetActive(false);
                                GetComponent<NetworkManager>().enabled = true;
                                GetComponent<TextureBuy>().enabled = true;
                                enabled = false;
                            }
                            else
                            {
                                StartCoroutine(Load());
                            }
                        }
                        else
                        {
                            www.Dispose();
                            ErrorMsg(true);
                            DownLoadError.text = "Download Error Occured";
                            // The English message also serves as the Language key, and then Change
                            // is called.
                            DownLoadError.GetComponent<Language>().Key = DownLoadError.text;
                            DownLoadError.GetComponent<Language>().Change();

                            // This is the last statement, so the coroutine ends here without a
                            // retry.
                            yield return null;
                        }
                    }
                    else
                    {
                        www.Dispose();
                        ErrorMsg(true);
                        DownLoadError.text = "Check your internet Connection..";
                        DownLoadError.GetComponent<Language>().Key = DownLoadError.text;
                        DownLoadError.GetComponent<Language>().Change();
                        yield return null;
                    }
                }
                else
                {
                    www.Dispose();
                    ErrorMsg(true);
                    DownLoadError.text = "Download Error Occured";
                    DownLoadError.GetComponent<Language>().Key = DownLoadError.text;
                    DownLoadError.GetComponent<Language>().Change();
                    yield return null;
                }
            }
        }
        else
        {
            ErrorMsg(true);
            DownLoadError.text = "Check your internet Connection..";
            DownLoadError.GetComponent<Language>().Key = DownLoadError.text;
            DownLoadError.GetComponent<Language>().Change();
            yield return null;
        }
    }

    private void ErrorMsg(bool show)
    {
        ErrormsgWindow.SetActive(show);
    }

    /// <summary>
    /// Only NotReachable counts as offline; any other state returns true even if the download host
    /// cannot be reached.
    /// </summary>
    public bool ChkInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool FileCheck()
    {
        int count = 0;
        string dir = Application.persistentDataPath;
        DirectoryInfo dirinfo = new DirectoryInfo(dir);
        // Only files directly in persistentDataPath are counted; subfolders are not searched.
        FileInfo[] fileinfo = dirinfo.GetFiles();
        foreach (FileInfo file in fileinfo)
        {
            if (file.Extension.Equals(".jpg", System.StringComparison.OrdinalIgnoreCase))
            {
                count++;
            }
        }
        if (count == 45)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Performs the same hand-off as the completion branches in CheckForInterNet and Load.
    /// </summary>
    public void Run()
    {
        Panel.SetActive(false);
        GetComponent<NetworkManager>().enabled = true;
        GetComponent<TextureBuy>().enabled = true;
        enabled = false;
    }
}
