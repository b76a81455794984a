using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts;

using UnityEngine;

public partial class AspV_BundleManager_Script
{

    #region  Update Galleries from Server

    /// <summary>
    /// Downloads the gallery list from the address CheckConnection reaches, keeps it in
    /// galleryList, saves it to disk and sets the galleries up with their files checked for
    /// updates. When the list can't be had, the galleries saved before are read as offline.
    /// </summary>
    IEnumerator UpdateFromServer(Gallery[] existing)
    {
        byte[] galleryBytes = null;

        yield return StartCoroutine(DownloadFile(galleryServer + GetPlatformString(), string.Empty, (byte[] value) =>
        {
            galleryBytes = value;
        }));

        if (galleryBytes == null)
        {
            StartCoroutine(Galleries_DownloadAndSetup(existing, false));
            yield break;
        }

        List<Gallery> galleries = new List<Gallery>();

        foreach (JSONObject item in new JSONObject(Encoding.UTF8.GetString(galleryBytes)).GetField("Galleries").list)
        {
            Gallery gallery = new Gallery();
            gallery.Name = item.GetField("Name").str;
            gallery.Size = (int)item.GetField("Size").n;
            gallery.SizeMB = item.GetField("SizeMB").n;
            gallery.LastModified = DateTime.Parse(item.GetField("LastModified").str);

            // The server's last-modified date of each file, read by CheckForModified and CheckForUpdate
            gallery.Thumbnail = gallery.Thumbnail_LastModified = item.GetField("Thumbnail").str;
            gallery.Window = gallery.Window_LastModified = item.GetField("Window").str;
            gallery.Description = gallery.Description_LastModified = item.GetField("Description").str;
            gallery.Tags = item.GetField("Tags").list.Select(x => x.str).ToArray();

            galleries.Add(gallery);
        }

        galleryList = galleries;
        Galleries.OverwriteGalleries(galleries.ToArray());

        StartCoroutine(Galleries_DownloadAndSetup(galleries.ToArray(), true));
    }

    #endregion
}
