// Stand-in for the enums of InfinityCode's camera capture tool, with the values CaptureCameraHelper
// compares against.
public enum CaptureCameraMode
{
    panorama
}

public enum CaptureCameraPanoMode
{
    strip,
    cross,
    threeTwo,
    cubeFaces
}

public enum CaptureCameraShotMode
{
    frameLimitSequence,
    timeLimitSequence,
    oneShot
}

public enum CaptureCameraNameMode
{
    numFrame,
    systemTime
}
