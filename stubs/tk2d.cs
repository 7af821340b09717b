// Stand-in for 2D Toolkit (tk2d) sprites: blank sprites that keep their sprite name, colour, scale, clip
// rect, dimensions and playing clip (its sprite takes the clip's name); nothing is drawn. Each clip is a blank
// clip that plays for 0.5 s of the game's scaled time (Time.time), then stops; the sprite keeps its name.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
    public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
}

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    // Serialised, as in tk2d, so a prefab's sprite stays with its copies.
    [SerializeField] string _spriteName = "";
    readonly tk2dSpriteDefinition _definition = new tk2dSpriteDefinition();
    public tk2dSpriteDefinition CurrentSprite { get { _definition.name = _spriteName; return _definition; } }
    public void SetSprite(string spriteName) => _spriteName = spriteName;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>How long every clip plays, in seconds of scaled time.</summary>
    const float ClipLength = 0.5f;
    /// <summary>The clip played last; the animation itself is not run: the sprite shows one frame, named after the clip.</summary>
    public string CurrentClipName;
    float _clipStarted;

    public void Play(string clipName)
    {
        CurrentClipName = clipName;
        _clipStarted = Time.time;
        foreach (var sprite in gameObject.GetComponents<tk2dBaseSprite>()) sprite.SetSprite(clipName);
    }

    public bool IsPlaying(string clipName) => CurrentClipName == clipName && Time.time - _clipStarted < ClipLength;
    public void StopAndResetFrame() => CurrentClipName = null;
}
