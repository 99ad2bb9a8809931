/*
 * What the CameraManager does each frame.
 */
public enum CamMode { FollowTarget, RotateAround, Basic }
