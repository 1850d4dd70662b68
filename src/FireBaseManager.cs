/*
 * Checks a remote storage bucket for mission levels beyond the player's maxMission and downloads
 * them one at a time. Start resolves Firebase dependencies, and then CheckUpdate fetches a file
 * holding the latest level count. If that count exceeds maxMission, the player is asked to
 * confirm. On confirmation, the two-argument CheckUpdate downloads level files in sequence,
 * raising maxMission by one after each. It refreshes the mission list after the last file.
 */
using UnityEngine;

using Firebase;
using Firebase.Storage;
using Firebase.Extensions;
using System;
using System.IO;

public class FireBaseManager : MonoBehaviour
{

    FirebaseStorage storage;

    string path;
    // Use this for initialization
    void Start()
    {
        path = Application.persistentDataPath;

        // storage is assigned only in this continuation when dependencies are available, and both
        // CheckUpdate methods rely on it.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
     {
         var dependencyStatus = task.Result;
         if (dependencyStatus == Firebase.DependencyStatus.Available)
         {
             storage = FirebaseStorage.GetInstance("gs://YOUR_STORAGE_BUCKET.appspot.com");
             CheckUpdate();
         }
         else
         {
             Debug.LogError(System.String.Format(
             "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
         }
     });

    }


    void CheckUpdate()
    {
        string local_url = path + "/MaxLevel.txt";
        StorageReference maxLevelRef = storage.GetReference("MaxLevel.txt");

        maxLevelRef.GetFileAsync(local_url).ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                int numberLevelNeedUpdate = 0;
                // A file that does not parse leaves the count at 0, so no update is offered. For
                // example, a remote 25 with maxMission 20 offers 5 missions, levels 21 through 25.
                int.TryParse(File.ReadAllText(local_url),out numberLevelNeedUpdate);
                numberLevelNeedUpdate -= UserManager.Instance.Mine.maxMission;
                if (numberLevelNeedUpdate > 0)
                {
                    UIManager.Instance.notification.ShowWarning(() =>
                    {
                        CheckUpdate(UserManager.Instance.Mine.maxMission + 1,
                        UserManager.Instance.Mine.maxMission + numberLevelNeedUpdate);
                    }, () =>
                    {

                    }, "Do you want update " + numberLevelNeedUpdate + " new missions !");
                }
            }
        });
    }

    void CheckUpdate(int level,int maxLevel)
    {
        string local_url = path + "/" + level + ".txt";
        StorageReference levelRef = storage.GetReference("Level/" + level + ".txt");

        levelRef.GetFileAsync(local_url).ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                Debug.Log("dowloaded level  " + level);
                // maxMission rises per successful file, so a failure partway keeps the levels
                // already fetched and ends the chain.
                UserManager.Instance.Mine.UpdateMaxMission(1);
                if (level == maxLevel)
                {
                    if (LoadMissionUI.Instance != null)
                    {
                        LoadMissionUI.Instance.LoadMissions(UserManager.Instance.Mine.maxMission);
                    }
                    UIManager.Instance.notification.SetMessenge("Update completed !!");
                }
                else
                {
                    CheckUpdate(level + 1, maxLevel);
                }
            }
            else
            {
                UIManager.Instance.notification.SetMessenge("Update fail !!");
            }
        });
    }

}
