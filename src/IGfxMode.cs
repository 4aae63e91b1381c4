/// <summary>
/// Read-only set of graphics effect toggles plus a texture detail name.
/// </summary>
public interface IGfxMode
{
    bool shaftEnabled { get; }
    bool ssaoEnabled { get; }
    bool gammaEnabled { get; }
    bool bloomEnabled { get; }
    bool aaEnabled { get; }
    string textureDetail { get; }
}
