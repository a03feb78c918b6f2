/*
 * Static helpers that rewrite saved player state or capture a screenshot. ResetPlayerPrefs deletes
 * every PlayerPrefs key. UnlockAll and DailyRewardAllFinished each replace the whole "data" string
 * with a payload encrypted by Crypto.EncryptStringAES, so anything else stored under that key is
 * lost. Whatever reads the key has to decrypt it with the same key string. SaveScreenShoot writes
 * a timestamped PNG into a DataSave folder under the application data path.
 */
using UnityEngine;
using System.IO;
using System;

public class HelpTest : MonoBehaviour {

    public int experience;

    public static void ResetPlayerPrefs()
    {
        Debug.Log("ResetPlayerPrefs");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }


    public static void UnlockAll()
    {
        Debug.Log("!!!Unlock All!!!");
        string data = "AllItems";


        string ec = Crypto.EncryptStringAES(data, "YOUR_CRYPTO_KEY");
        PlayerPrefs.SetString("data", ec);
        PlayerPrefs.Save();
    }

    public static void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");
        // Each record has the form DailyRewards:Year_Month_Day_7@, using today's unpadded date
        // parts; the next line appends the same record a second time.
        string data = "DailyRewards:" + DateTime.Today.Year.ToString() + "_" + DateTime.Today.Month.ToString() + "_" + DateTime.Today.Day.ToString() + "_" + "7" + "@";

        data += "DailyRewards:" + DateTime.Today.Year.ToString() + "_" + DateTime.Today.Month.ToString() + "_" + DateTime.Today.Day.ToString() + "_" + "7" + "@";

        string ec = Crypto.EncryptStringAES(data, "YOUR_CRYPTO_KEY");
        PlayerPrefs.SetString("data", ec);
        PlayerPrefs.Save();
    }
    public static void SaveScreenShoot()
    {
        string path_scr = Application.dataPath + "/DataSave";

        // The folder is created if it is missing; the file name is built from the current time
        // down to the second.
        if (!Directory.Exists(path_scr))
            Directory.CreateDirectory(path_scr);

        string scr_name = Application.dataPath + "/DataSave/" + "scr_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";
        Application.CaptureScreenshot(scr_name);

        Debug.Log("--- TakeScreenShot : " + scr_name);


    }





}
