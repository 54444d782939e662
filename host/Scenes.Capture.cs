// The camera capture tool (J63): a CaptureCameraHelper on a camera writes what the camera sees
// (blank: the renderer draws nothing) as PNG files to the persistent data folder. Helpers only live
// while CaptureCameraHelper.isCapture is set, so the `capture` command sets it, puts a helper on each
// camera of the open scene, where it is, and runs it until the helpers report the capture complete.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // A helper on a camera object as set in its inspector (one image of 320x240, named
        // "<prefix>_<frame>.png"); the capture ends when it completes.
        public static CaptureCameraHelper AddCaptureHelper(GameObject cameraObject, string prefix)
        {
            if (cameraObject.GetComponent<Camera>() == null)
            {
                cameraObject.AddComponent<Camera>();
            }
            var helper = cameraObject.AddComponent<CaptureCameraHelper>();
            helper.item = new CaptureCameraItem { camera = cameraObject.camera, prefix = prefix };
            helper.prefix = prefix;
            helper.captureCameraMode = CaptureCameraMode.panorama;
            helper.capturePanoMode = CaptureCameraPanoMode.cubeFaces;
            helper.captureShotMode = CaptureCameraShotMode.oneShot;
            helper.captureNameMode = CaptureCameraNameMode.numFrame;
            helper.captureWidth = 320;
            helper.captureHeight = 240;
            helper.captureFaceSize = 128;
            helper.captureFrames = 1;
            helper.renderPath = Application.persistentDataPath;
            helper.OnCompleteCallback += () => CaptureCameraHelper.isCapture = false;
            return helper;
        }

        // `capture`: a helper named after its camera (set further by setUp) on each camera of the open
        // scene, run until complete (at most 30 s); prints the PNG files written, once their writer
        // threads have finished.
        public static void Capture(TextWriter output, Action<CaptureCameraHelper> setUp = null)
        {
            DateTime start = DateTime.UtcNow.AddSeconds(-1);
            CaptureCameraHelper.clearHelpers();
            CaptureCameraHelper.isCapture = true;
            foreach (Camera camera in Camera.allCameras)
            {
                CaptureCameraHelper helper = AddCaptureHelper(camera.gameObject, camera.name);
                if (setUp != null)
                {
                    setUp(helper);
                }
            }
            string[] folders = UnityEngine.Object.FindObjectsOfType<CaptureCameraHelper>().Select(h => h.renderPath).Distinct().ToArray();
            for (int frame = 0; frame < 900 && CaptureCameraHelper.isCapture; frame++)
            {
                EngineLoop.Tick(1f / 30f);
            }
            CaptureCameraHelper.isCapture = false;
            EngineLoop.Tick(1f / 30f);

            string[] files = new string[0];
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(20);
                string[] now = folders.SelectMany(f => Directory.GetFiles(f, "*.png"))
                    .Where(f => File.GetLastWriteTimeUtc(f) >= start).OrderBy(f => f).ToArray();
                if (now.Length > 0 && now.SequenceEqual(files) && now.All(Written))
                {
                    break;
                }
                files = now;
            }
            output.WriteLine("captured: " + string.Join(", ", files.Select(Path.GetFileName)));
        }

        // True once no thread holds the file open for writing.
        static bool Written(string file)
        {
            try
            {
                using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
