/*
 * Fallback ad set in the inspector: format, texture and click URL, chosen at random by the
 * manager.
 */
using System;
using UnityEngine;

[Serializable]
public class BackupAd
{
    public AA_AdFormat format;
    public Texture2D texture;
    public string linkURL;
}
