/*
 * Plays a sprite-sheet animation: Start scales the texture to show one frame, and Update moves the
 * texture offset one frame after every frequency seconds of speed-scaled time.
 */
using UnityEngine;

public class UVAnimatorScript : MonoBehaviour 
{
    public Texture texture;
    protected Vector2 textureSize;
    public Vector2 frameSize;
    protected Vector2 normalizedSize;
	public float frequency;
    public float speed  = 1f;
    protected Vector2 offset;
    public bool destroy;
    protected float _time;

    void Start()
    {
        renderer.material.mainTexture = texture;
        textureSize = new Vector2(texture.width, texture.height);
        // This is the share of the texture that one frame covers; for example, 64-pixel frames on
        // a 256-pixel sheet give 0.25.
        normalizedSize = new Vector2(1 / (textureSize.x / frameSize.x), 1 / (textureSize.y / frameSize.y));
        renderer.material.mainTextureScale = normalizedSize;
    }
    void Update()
    {
        if (_time >= frequency)
        {
            offset.x += normalizedSize.x;
            // With 0.25, x reaches 1 after four steps and wraps back to 0 while y moves to the next
            // row; if destroy is set, the object is removed once the last row has played.
            if (offset.x >= 1)
            {
                offset.x = 0;
                offset.y += normalizedSize.y;
                if (destroy && offset.y >= 1)
                {
                    renderer.enabled = false;
                    DestroyObject(gameObject);
                    return;
                }
                if (offset.y >= 1) offset.y = 0;
            }
            renderer.material.mainTextureOffset = offset;
            _time = 0;
        }
        _time += (Time.deltaTime * speed);
    }
}
