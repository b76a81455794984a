/*
 * Persists the gallery list as one JSON file under the app's persistent data folder. The galleries
 * are wrapped in an object holding a single array because JsonUtility cannot read or write a bare
 * top-level array. LoadGalleriesFromDisk reads the whole file and returns an empty array when the
 * file is missing, empty or just "{}". OverwriteGalleries serializes the array it is given and
 * replaces the file, creating the folder first. Nothing is cached, so each load reads the disk
 * again.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
	[Serializable]
	public class Gallery
	{
		public string Name;
		public int Size;
		public float SizeMB;
		public DateTime LastModified;
		public string Thumbnail;
        public string Window;
        public string Description;
		/// <summary>
		/// JsonUtility writes only public fields or fields marked SerializeField, so these three
		/// private values and the properties over them are not stored in or restored from the JSON
		/// file.
		/// </summary>
		private string thumbLastMod;
        private string windowLastMod;
        private string descriptionLastMod;

        public string[] Tags;

        // HOLD THE LATEST LAST MOD STRING
        public string Thumbnail_LastModified { get { return thumbLastMod; } set { thumbLastMod = value; } }
        public string Window_LastModified { get { return windowLastMod; } set { windowLastMod = value; } }
        public string Description_LastModified { get { return descriptionLastMod; } set { descriptionLastMod = value; } }
    }

    [Serializable]
    public class GalleryObject
    {
        public Gallery[] Galleries;
    }

    public static class Galleries
    {
        // HOLD THE EMPTY JSON STRING
        private const string EmptyJSON = "{}";

        // HOLD THE LOCAL GALLERY FILE PATH
        private static string LocalGalleryFileLocation = Application.persistentDataPath + "/Galleries/galleries.json";

        public static Gallery[] LoadGalleriesFromDisk()
        {
            // READ THE LOCAL GALLERY FILE IF IT EXISTS
            string json = string.Empty;
            if (File.Exists(LocalGalleryFileLocation))
            {
                using (StreamReader reader = File.OpenText(LocalGalleryFileLocation))
                {
                    json = reader.ReadToEnd();
                }
            }

            // RETURN AN EMPTY LIST IF THERE IS NOTHING TO READ
            if (string.IsNullOrEmpty(json) || string.Equals(EmptyJSON, json))
            {
                return new Gallery[0];
            }

            return JsonUtility.FromJson<GalleryObject>(json).Galleries;
        }

        public static void OverwriteGalleries(Gallery[] galleries)
        {
            if (galleries == null)
            {
                // A null input still writes a file, holding an empty Galleries array, which loads
                // back as an empty array.
                galleries = new Gallery[0];
            }

            // BUILD THE JSON STRING
            GalleryObject galleryObject = new GalleryObject { Galleries = galleries };
            string json = JsonUtility.ToJson(galleryObject);

            // WRITE THE LOCAL GALLERY FILE
            Directory.CreateDirectory(Path.GetDirectoryName(LocalGalleryFileLocation));
            using (StreamWriter writer = File.CreateText(LocalGalleryFileLocation))
            {
                writer.Write(json);
                writer.Flush();
            }
        }
    }
}
