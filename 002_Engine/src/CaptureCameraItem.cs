/*
 * Pairs a camera with a face prefix and a per-round rendered flag, and writes it as an XML item
 * that refers to the camera by instance ID.
 */
using UnityEngine;
using System.Xml;

public class CaptureCameraItem
{
    public static Texture2D renderPano;

    public Camera camera;
    public bool isRendered;
    public string prefix = string.Empty;

    public bool cameraAssigned
    {
        get { return camera != null; }
    }

    public XmlElement node(XmlDocument doc)
    {
        XmlElement res = doc.CreateElement("item");
        res.SetAttribute("prefix", prefix);
        res.SetAttribute("cameraID", camera != null ? camera.GetInstanceID().ToString() : "none");

        return res;
    }
}
