/*
 * Checks the capture command: it writes PNG files from scene cameras, either one per camera, as
 * panoramas combining several cameras, or as numbered or timed sequences. Each fact loads a scene,
 * runs Capture with an optional setting on the helper, and compares the printed list of file
 * names. PngSize then decodes each file's header and image data with the PNG standard's fixed
 * layout to confirm the size. Dispose resets the static capture flag and removes the data folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // J63: the `capture` command writes what the cameras with a CaptureCameraHelper see as PNG files.
    public class CaptureTests : IDisposable
    {
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

        public CaptureTests()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            Application.persistentDataPath = _dataPath;
        }

        /// <summary>
        /// isCapture is static, so it is reset here; otherwise it would carry into the next fact.
        /// </summary>
        public void Dispose()
        {
            EngineLoop.Reset();
            CaptureCameraHelper.isCapture = false;
            Directory.Delete(_dataPath, true);
        }

        // Runs `capture` on a fresh folder, the helpers set further as given; returns what it printed.
        string Capture(Action<CaptureCameraHelper> setUp = null)
        {
            // Old images are removed first, so file counters start again at 0 and the printed list
            // names only this capture's files.
            foreach (string png in Directory.GetFiles(_dataPath, "*.png"))
            {
                File.Delete(png);
            }
            var output = new StringWriter();
            Scenes.Capture(output, setUp);
            return output.ToString().Trim();
        }

        // The size of a valid PNG file: signature, header, and image data of that many RGBA rows.
        (int, int) PngSize(string name)
        {
            byte[] png = File.ReadAllBytes(Path.Combine(_dataPath, name));
            // The standard 8-byte PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            // PNG stores integers big-endian; this reads four bytes from the given offset.
            int Int(int at) => (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            // IHDR's data starts at 16 (8 signature + 4 length + 4 type): width at 16, height at
            // 20.
            int width = Int(16), height = Int(20);
            // IHDR data is 13 bytes plus a 4-byte CRC, so the next chunk's length is at 33, its
            // type at 37 and its data at 41; this requires a single IDAT to follow the header
            // directly.
            int dataLength = Int(33);
            Assert.Equal("IDAT", System.Text.Encoding.ASCII.GetString(png, 37, 4));
            var pixels = new MemoryStream();
            new ZLibStream(new MemoryStream(png, 41, dataLength), CompressionMode.Decompress).CopyTo(pixels);
            // Each row is one filter byte plus 4 bytes per pixel, so 320×240 gives 240 × 1281 =
            // 307440 bytes.
            Assert.Equal(height * (1 + width * 4), pixels.Length);
            return (width, height);
        }

        // A scene of cameras named by their faces.
        static void LoadCameras(params string[] faces)
        {
            // One GameObject with a Camera per name; the names become the captured file names.
            EngineLoop.RegisterScene("Cameras", () =>
            {
                foreach (string face in faces)
                {
                    new GameObject(face).AddComponent<Camera>();
                }
            });
            EngineLoop.LoadScene("Cameras");
        }

        [Fact]
        public void CaptureFromTheMenuWritesOnePngOfTheCameraSize()
        {
            Scenes.Register();
            EngineLoop.LoadScene(Program.FirstScene);
            EngineLoop.Run(1f);
            // The menu has no helper before the capture and none after it, so capture adds its own
            // helper and removes it again.
            Assert.Null(UnityEngine.Object.FindObjectOfType<CaptureCameraHelper>());

            Assert.Equal("captured: Camera_0.png", Capture());
            Assert.Equal((320, 240), PngSize("Camera_0.png"));
            Assert.False(CaptureCameraHelper.isCapture);
            Assert.Null(UnityEngine.Object.FindObjectOfType<CaptureCameraHelper>());
        }

        [Fact]
        public void PanoramasPackTheFacesOfAllCameras()
        {
            string[] faces = { "Front", "Right", "Back", "Left", "Top", "Bottom" };
            LoadCameras(faces);
            Assert.Equal("captured: StripPano_0.png", Capture(h => h.capturePanoMode = CaptureCameraPanoMode.strip));
            // The expected sizes fit 128-pixel faces: six in a row make 768×128, a 4×3 cross
            // 512×384, and 3×2 tiles 384×256.
            Assert.Equal((768, 128), PngSize("StripPano_0.png"));

            Assert.Equal("captured: CrossPano_0.png", Capture(h => h.capturePanoMode = CaptureCameraPanoMode.cross));
            Assert.Equal((512, 384), PngSize("CrossPano_0.png"));

            Assert.Equal("captured: 3x2_Pano_0.png", Capture(h => h.capturePanoMode = CaptureCameraPanoMode.threeTwo));
            Assert.Equal((384, 256), PngSize("3x2_Pano_0.png"));

            // Cube faces: one image a camera.
            LoadCameras("Front", "Top");
            // Without a panorama mode, each camera gets its own file, named after its GameObject
            // and listed comma-separated.
            Assert.Equal("captured: Front_0.png, Top_0.png", Capture());
        }

        [Fact]
        public void SequencesNameFilesByFrameOrTime()
        {
            LoadCameras("Front");
            Assert.Equal("captured: Front_0.png, Front_1.png, Front_2.png", Capture(h => { h.captureShotMode = CaptureCameraShotMode.frameLimitSequence; h.captureFrames = 3; }));

            // 10 images a second for half a second.
            Assert.Equal("captured: Front_0.png, Front_1.png, Front_2.png, Front_3.png, Front_4.png", Capture(h => { h.captureShotMode = CaptureCameraShotMode.timeLimitSequence; h.captureTime = 0.5f; h.captureFPS = 10f; }));

            // The index is replaced by a date and time in the name.
            Assert.Matches(@"^captured: Front_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", Capture(h => h.captureNameMode = CaptureCameraNameMode.systemTime));
        }
    }
}
