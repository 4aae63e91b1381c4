/// <summary>
/// Three repeat modes for an ease: None, Loop and PingPong.
/// </summary>
public enum EasingLoopType
{
    None, Loop, PingPong
}
