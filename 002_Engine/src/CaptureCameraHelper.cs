/*
 * Renders the attached camera on each qualifying LateUpdate into a shared render texture. The
 * result is either written as one PNG or copied into its face slot of a shared panorama texture.
 * That panorama is written once every registered helper has rendered in the current round. Helpers
 * register in a static list on Awake, and after all of them render, the round's flags are cleared
 * and the panorama is destroyed. Completion is checked per shot mode, and the callback fires only
 * when every helper has rendered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Linq;
using InfinityCode.Encoders.PNG;

public class CaptureCameraHelper : MonoBehaviour
{
    /// <summary>
    /// Must be true before a helper's Awake and stay true while capturing, or the component
    /// destroys itself.
    /// </summary>
    public static bool isCapture = false;
    public delegate void HelperCallback();
	
    public event HelperCallback OnCompleteCallback;

    /// <summary>
    /// Every live helper adds itself here, and panorama output and completion wait until all their
    /// items report rendered in the current round.
    /// </summary>
    private static List<CaptureCameraHelper> helpers;

    public CaptureCameraMode captureCameraMode;
    public CaptureCameraPanoMode capturePanoMode;
    public CaptureCameraShotMode captureShotMode;
    public bool useThreadSave = true;
    public CaptureCameraItem item;

    private float beginRenderTime;
    private float lastRenderTime;
    private int renderFrame;

    public int captureFrames;
    public float captureFPS;
    public float captureTime;
    public int captureWidth;
    public int captureHeight;
    public int captureFaceSize;
    public string renderPath;
    public string prefix;

    /// <summary>
    /// Shared by all helpers and created once, so its size comes from whichever helper first needs
    /// it.
    /// </summary>
    private static Texture2D renderResult;
    /// <summary>
    /// Also shared and created once, sized by the first helper's mode: full capture size or one
    /// square face.
    /// </summary>
    private static RenderTexture renderTexture;
    public CaptureCameraNameMode captureNameMode;

    public static void clearHelpers()
    {
        helpers = null;
    }

    private static bool isAllRendered
    {
        // With no registered helpers this counts as all rendered.
        get { return helpers != null ? helpers.All(h => h.item.isRendered) : true; }
    }

    private static void ClearRenders()
    {
        if (helpers == null) return;
        foreach (CaptureCameraHelper helper in helpers) helper.item.isRendered = false;

        // Destroying the panorama makes CheckRenderPano allocate a fresh one in the next round.
        if (CaptureCameraItem.renderPano != null) Destroy(CaptureCameraItem.renderPano);
        CaptureCameraItem.renderPano = null;
    }

    private void Awake()
    {
        if (!isCapture)
        {
            Destroy(this);
            return;
        }
        if (helpers == null) helpers = new List<CaptureCameraHelper>();
        helpers.Add(this);

        // Start point for the timeLimitSequence duration.
        beginRenderTime = Time.time;
    }

    private void CapturePanoPart(RenderTexture rt)
    {
        CheckRenderPano();
        int offsetX, offsetY;
        InitPanoOffsets(out offsetX, out offsetY);

        // Each face is rendered as a captureFaceSize square and copied into the region at its
        // layout offset.
        ReadPixels(rt, CaptureCameraItem.renderPano, captureFaceSize, captureFaceSize, offsetX, offsetY);
        
        // Only the helper that renders last in a round writes the packed panorama.
        if (isAllRendered)
        {
            string filename = string.Format("{0}/{1}_{2}.png", renderPath, GetPanoPrefix(), GetAppendix());
            if (useThreadSave)
            {
                // Pixels are copied out on the main thread, since Unity texture calls can't run on
                // the worker; the thread only packs, encodes and writes.
                Thread t = new Thread(Save);
                t.Start(new CaptureCameraSaveItem(filename, CaptureCameraItem.renderPano.GetPixels32(), CaptureCameraItem.renderPano.width, CaptureCameraItem.renderPano.height));
            }
            else
            {
                File.WriteAllBytes(filename, CaptureCameraItem.renderPano.EncodeToPNG());
            }
        }
    }

    private void CaptureSingleImage(RenderTexture rt)
    {
        if (renderResult == null)
        {
            renderResult = new Texture2D(captureWidth, captureHeight, TextureFormat.RGB24, false);
        }

        ReadPixels(rt, renderResult, captureWidth, captureHeight, 0, 0);
        
        string filename = string.Format("{0}/{1}_{2}.png", renderPath, prefix, GetAppendix());
        if (useThreadSave)
        {
            Thread t = new Thread(Save);
            t.Start(new CaptureCameraSaveItem(filename, renderResult.GetPixels32(), captureWidth, captureHeight));
        }
        else
        {
            File.WriteAllBytes(filename, renderResult.EncodeToPNG());
        }
    }

    private void CheckRenderPano()
    {
        if (CaptureCameraItem.renderPano == null)
        {
            if (capturePanoMode == CaptureCameraPanoMode.strip)
            {
                CaptureCameraItem.renderPano = new Texture2D(captureFaceSize * 6, captureFaceSize, TextureFormat.RGB24, false);
            }
            else if (capturePanoMode == CaptureCameraPanoMode.cross)
            {
                CaptureCameraItem.renderPano = new Texture2D(captureFaceSize * 4, captureFaceSize * 3, TextureFormat.RGB24, false);
            }
            else if (capturePanoMode == CaptureCameraPanoMode.threeTwo)
            {
                CaptureCameraItem.renderPano = new Texture2D(captureFaceSize * 3, captureFaceSize * 2, TextureFormat.RGB24, false);
            }
            else
            {
                // cubeFaces never reaches here, because OnCapture sends it to CaptureSingleImage.
                throw new Exception("Incorrect value capturePanoMode.");
            }
        }
    }

    private string GetAppendix()
    {

        // numFrame uses the count before this capture's increment, so the first file ends in _0;
        // systemTime has one-second resolution, so captures in the same second get the same name.
        if (captureNameMode == CaptureCameraNameMode.numFrame)
        {
            return renderFrame.ToString();
        }
        else if (captureNameMode == CaptureCameraNameMode.systemTime)
        {
            DateTime time = DateTime.Now;
            return time.ToString("yyyy-MM-dd_HH-mm-ss");
        }
        else
        {
            throw new Exception("Incorrect captureNameMode");
        }
    }

    private string GetPanoPrefix()
    {
        if (capturePanoMode == CaptureCameraPanoMode.strip)
        {
            return "StripPano";
        }
        else if (capturePanoMode == CaptureCameraPanoMode.cross)
        {
            return "CrossPano";
        }
        else if (capturePanoMode == CaptureCameraPanoMode.threeTwo)
        {
            return "3x2_Pano";
        }
        else
        {
            throw new Exception("Invalid capturePanoMode");
        }
    }

    private RenderTexture GetRenderTexture()
    {
        if (renderTexture == null)
        {
            // Same test as OnCapture, so the texture size matches the path that will read it.
            if (captureCameraMode != CaptureCameraMode.panorama || capturePanoMode == CaptureCameraPanoMode.cubeFaces)
            {
                renderTexture = new RenderTexture(captureWidth, captureHeight, 24);
            }
            else
            {
                renderTexture = new RenderTexture(captureFaceSize, captureFaceSize, 24);
            }
        }

        // Renders once into the texture, then detaches it so the camera draws to the screen again.
        camera.targetTexture = renderTexture;
        camera.Render();

        camera.targetTexture = null;

        return renderTexture;
    }

    private void InitPanoOffsets(out int offsetX, out int offsetY)
    {
        offsetX = offsetY = 0;

        if (capturePanoMode == CaptureCameraPanoMode.strip)
        {
            InitPanoOffsetsStrip(out offsetX);
        }
        else if (capturePanoMode == CaptureCameraPanoMode.cross)
        {
            InitPanoOffsetsCross(out offsetX, out offsetY);
        }
        else if (capturePanoMode == CaptureCameraPanoMode.threeTwo)
        {
            InitPanoOffsetsThreeTwo(out offsetX, out offsetY);
        }
    }

    private void InitPanoOffsetsCross(out int offsetX, out int offsetY)
    {
        offsetX = offsetY = 0;

        // With captureFaceSize 256 the canvas is 1024x768: Front, Right, Back and Left fill the
        // middle row at x 0, 256, 512 and 768 with y 256; Top is at (256, 512) and Bottom at (256,
        // 0). An unmatched prefix lands at (0, 0).
        if (prefix == "Front")
        {
            offsetY = captureFaceSize;
        }
        else if (prefix == "Right")
        {
            offsetX = captureFaceSize;
            offsetY = captureFaceSize;
        }
        else if (prefix == "Back")
        {
            offsetX = captureFaceSize * 2;
            offsetY = captureFaceSize;
        }
        else if (prefix == "Left")
        {
            offsetX = captureFaceSize * 3;
            offsetY = captureFaceSize;
        }
        else if (prefix == "Top")
        {
            offsetX = captureFaceSize;
            offsetY = captureFaceSize * 2;
        }
        else if (prefix == "Bottom")
        {
            offsetX = captureFaceSize;
        }
    }

    private void InitPanoOffsetsStrip(out int offsetX)
    {
        // Faces run left to right as Front, Right, Back, Left, Top, Bottom; with face size 256,
        // Bottom starts at x 1280. Front and any unknown prefix stay at 0.
        offsetX = 0;
        if (prefix == "Right")
        {
            offsetX = captureFaceSize;
        }
        else if (prefix == "Back")
        {
            offsetX = captureFaceSize * 2;
        }
        else if (prefix == "Left")
        {
            offsetX = captureFaceSize * 3;
        }
        else if (prefix == "Top")
        {
            offsetX = captureFaceSize * 4;
        }
        else if (prefix == "Bottom")
        {
            offsetX = captureFaceSize * 5;
        }
    }

    private void InitPanoOffsetsThreeTwo(out int offsetX, out int offsetY)
    {
        // Row y 0 holds Front, Top and Bottom at x 0, s and 2s; row y s holds Right, Back and Left
        // at the same x values, where s is captureFaceSize.
        offsetX = offsetY = 0;

        if (prefix == "Right")
        {
            offsetY = captureFaceSize;
        }
        else if (prefix == "Back")
        {
            offsetX = captureFaceSize;
            offsetY = captureFaceSize;
        }
        else if (prefix == "Left")
        {
            offsetX = captureFaceSize * 2;
            offsetY = captureFaceSize;
        }
        else if (prefix == "Top")
        {
            offsetX = captureFaceSize;
        }
        else if (prefix == "Bottom")
        {
            offsetX = captureFaceSize * 2;
        }
    }

    private void LateUpdate()
    {
        // A captureFPS of 0 captures every frame; a value of 10 requires more than 0.1 s between
        // captures.
        if (captureFPS == 0 || Mathf.Abs(Time.time - lastRenderTime) > 1f / captureFPS)
        {
            OnCapture();
        }
    }

    private void OnCapture()
    {
        if (!isCapture)
        {
            Destroy(this);
            return;
        }
        // Marked rendered before saving, so the panorama path counts this helper's face as done.
        RenderTexture rt = GetRenderTexture();
        
        item.isRendered = true;
        lastRenderTime = Time.time;
        if (captureCameraMode != CaptureCameraMode.panorama || capturePanoMode == CaptureCameraPanoMode.cubeFaces)
        {
            CaptureSingleImage(rt);
        }
        else
        {
            CapturePanoPart(rt);
        }
        renderFrame++;
        OnCheckComplete();

        // Reset only after the completion check, so OnComplete still sees the full round.
        if (isAllRendered) ClearRenders();
    }

    private void OnCheckComplete()
    {
        if (captureShotMode == CaptureCameraShotMode.frameLimitSequence)
        {
            // renderFrame counts this helper's own captures, so with captureFrames 3 the check
            // passes on the third. Modes not listed here never complete.
            if (renderFrame >= captureFrames) OnComplete();
        }
        else if (captureShotMode == CaptureCameraShotMode.timeLimitSequence)
        {
            if (Mathf.Abs(Time.time - beginRenderTime) >= captureTime) OnComplete();
        }
        else if (captureShotMode == CaptureCameraShotMode.oneShot)
        {
            OnComplete();
        }
    }

    private void OnComplete()
    {
        if (isAllRendered)
        {
            OnCompleteCallback();
        }
    }

    private void ReadPixels(RenderTexture rt, Texture2D target, int width, int height, int offsetX, int offsetY)
    {
        RenderTexture.active = rt;
        // Copies the bottom-left width by height block of rt into target at the offset.
        target.ReadPixels(new Rect(0f, 0f, width, height), offsetX, offsetY, false);
        RenderTexture.active = null;
    }

    private static void Save(object param)
    {
        CaptureCameraSaveItem item = (CaptureCameraSaveItem)param;

        int[] ints = new int[item.colors.Length];

        // Walks the source forward while j counts down. Pixel (col c, row r) goes to index c +
        // (height-1-r)*width, which flips rows and keeps columns. With a 2x2 image, source index 0
        // lands at 2.
        int j = item.colors.Length - 1;
        foreach (Color32 c in item.colors)
        {
            int x = j % item.width;
            int y = j / item.width;
            int ij = item.width - x - 1 + y * item.width;
            // Packs alpha, red, green and blue into one int, a byte each, alpha highest.
            ints[ij] = c.a;
            ints[ij] = ints[ij] * 256 + c.r;
            ints[ij] = ints[ij] * 256 + c.g;
            ints[ij] = ints[ij] * 256 + c.b;
            j--;
        }

        PngEncoder pngEncoder = new PngEncoder(ints, item.width, item.height, true, 0, 1);
        File.WriteAllBytes(item.filename, pngEncoder.pngEncode());
    }
}

/// <summary>
/// Snapshot handed to the save thread: the pixels plus the dimensions Save needs to reorder them.
/// </summary>
public class CaptureCameraSaveItem
{
    public Color32[] colors;
    public string filename;
    public int width;
    public int height;

    public CaptureCameraSaveItem(string filename, Color32[] colors, int width, int height)
    {
        this.filename = filename;
        this.colors = colors;
        this.width = width;
        this.height = height;
    }
}
