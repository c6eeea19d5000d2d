/*
 * Serializable record for one ad: its numeric id, its image and click-through URLs, and the
 * texture once it is loaded or supplied as a backup.
 */
using System;
using UnityEngine;

[Serializable]
public class AA_AdInfo
{
    public int id;
    public string imageURL;
    public string linkURL;
    public Texture2D texture;

    public AA_AdInfo() { }
    public AA_AdInfo(int id, string imageURL, string linkURL, Texture2D texture)
    {
        this.id = id;
        this.imageURL = imageURL;
        this.linkURL = linkURL;
        this.texture = texture;
    }
}
